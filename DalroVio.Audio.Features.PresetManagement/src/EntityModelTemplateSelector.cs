/*
 * Picks the WPF data template for an item shown inside a preset management control, based on the
 * kind of device that the control's feature targets. It walks up from the container to the
 * enclosing PresetManagementControl, reads its PresetManagementFeature data context, maps the
 * target's type to a resource key and looks that key up from the container. A null or DoNothing
 * item, or a container outside such a control, gets a null template.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Claims;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.WebSDK.OAuth.Extensions;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.Controls.Interfaces;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.PresetManagement
{
    public class EntityModelTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// True when the logged-in user, fetched from the IoC container on each call, satisfies the
        /// Uizzatore claim.
        /// </summary>
        private bool supportsArmoniaUizzatrice()
        {
            var loggedUserProvider = IoC.Get<ILoggedUserProvider>();
            return loggedUserProvider.User.Satisfies(KnownClaims.Uizzatore);
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate resourceTemplate = null;
            if (item != null && item != System.Windows.Data.Binding.DoNothing)
            {
                var control = VisualTreeHelper.FindParent<PresetManagementControl>(container);
                if (control != null)
                {
                    var feature = control.DataContext as PresetManagementFeature;
                    // Kept when the data context is not a feature or no branch matches. A linked
                    // AdauBased target for a user without the claim skips the Adau key and falls
                    // through to the later type checks.
                    var resourceName = "DATA_unknown";
                    if (feature != null)
                    {
                        if (feature.Target is AdauBased && !((AdauBased)feature.Target).IsLinked)
                        {
                            resourceName = "DATA_adauOffline";
                        }
                        else if (feature.Target is AdauBased && ((AdauBased)feature.Target).IsLinked && this.supportsArmoniaUizzatrice())
                        {
                            resourceName = "DATA_adau";
                        }
                        else if (feature.Target is KAmplifier)
                        {
                            resourceName = "DATA_kseries";
                        }
                        else if (feature.Target is IPresetManageableEx)
                        {
                            resourceName = "DATA_IPresetManageableEx";
                        }
                        else if (feature.Target is IPresetManageable)
                        {
                            resourceName = "DATA_IPresetManageable";
                        }
                    }

                    resourceTemplate = container.TryFindResource<DataTemplate>(resourceName, true);
                }
            }

            return resourceTemplate;
        }
    }
}
