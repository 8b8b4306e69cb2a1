/*
 * Builds a Dante settings panel from two optional child view models, created when a model is
 * assigned according to which route and settings interfaces the device model implements. A child
 * left null marks that feature as unsupported. Activation refreshes the configuration, and
 * disposal releases both children before the base class.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.Wrapper.Audinate;
using DalroVio.MVVM.Windows;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class SystemInfoDanteSettingsViewModel : EntityViewModelBase
    {
        public SystemInfoDanteConfigurationViewModel Configuration { get; private set; }
        public SystemInfoDanteRoutingViewModel DanteRouting { get; private set; }

        /// <summary>
        /// Both flags follow from OnModelAssigned, where a child is created only if the device
        /// model implements a matching interface.
        /// </summary>
        public bool SupportsDanteConfiguration => Configuration != null;
        public bool SupportsDanteRouting => DanteRouting != null;
        
        protected override void DisposeManagedResources()
        {
            DanteRouting?.Dispose();
            Configuration?.Dispose();

            base.DisposeManagedResources();
        }

        protected override void OnActivate()
        {
            Configuration?.RefreshAll();
            base.OnActivate();
        }


        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Either the Dante or the AES67 route interface is enough, and the routing child gets
            // the whole entity as its model.
            if (Model.Model is ISupportDanteRoute || Model.Model is ISupportAes67Route)
            {
                DanteRouting = new SystemInfoDanteRoutingViewModel()
                {
                    Model = Model
                };
            }

            if (Model.Model is Interfaces.ISupportDanteSettings || Model.Model is ISupportAES67Settings)
            {
                // Unlike routing, this child is given only the Dante part of the model.
                Configuration = new SystemInfoDanteConfigurationViewModel()
                {
                    Model = Model.Dante
                };
            }
        }

        public void RefreshDanteConfigurations()
        {
            // Call this only when SupportsDanteConfiguration is true.
            Configuration.RefreshDanteConfigurations();
        }

    }
}
