/*
 * Remote-capable Q amplifier entity built from a BaseQRModel, with two modules of two channels
 * each, exposing the modules under their Q type. Its name component takes its details from the
 * model's state-details register and gets a setter that does nothing.
 */
using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DeviceNameStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DeviceNameStateDescriptor;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.QSeries
{
    public partial class QAmplifier : Amplifier
    {
        /// <summary>
        /// The cast succeeds only while the base returns the QModule array given to the
        /// constructor, so subclasses must pass QModule instances.
        /// </summary>
        public new QModule[] Modules
        {
            get { return (QModule[])base.Modules; }
        }

        #region Ctor

        public QAmplifier(BaseQRModel model, Guid? id)
            : this(model, id,
                new[]
                    {
                        new QModule(new[] {new QChannel(), new QChannel()}),
                        new QModule(new[] {new QChannel(), new QChannel()})
                    })
        {
        }

        protected QAmplifier(BaseQRModel model, Guid? id, QModule[] modules)
            : base(model, id, modules)
        {
        }

        #endregion

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            // A model that is not both IComponentAwareEntityModel and IProvideStateDetails throws
            // InvalidCastException here.
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Model;

            return new RemoteableComponent.WithCommand<string>(
                this,
                ((IProvideStateDetails)model).GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance),
                (value) => { });
        }
    }
}
