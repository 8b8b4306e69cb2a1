/*
 * Models a two-module amplifier and gives it a device-name component that cannot be renamed. The
 * public constructor builds the default layout and passes it through the protected one to the
 * Amplifier base, which the typed Modules view then reads back.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DeviceNameStateDescriptor = DalroVio.Audio.Common.Components.Descriptors.DeviceNameStateDescriptor;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.QSeries
{
    public partial class QTUAmplifier : Amplifier
    {
        #region Public properties

        /// <summary>
        /// The cast succeeds only if the array returned by the base class is a QModule[] at
        /// runtime. Both constructors here supply one.
        /// </summary>
        public new QModule[] Modules => (QModule[])base.Modules;
        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Default layout is two modules of two channels each, so four channels in all.
        /// </summary>
        public QTUAmplifier(BaseQTURModel model, Guid? id) : this(model, id, new[]
        {
            new QModule(new[] { new QChannel(), new QChannel() }),
            new QModule(new[] { new QChannel(), new QChannel() })
        })
        {
        }

        /// <summary>
        /// Lets derived classes supply their own module array in place of the default layout.
        /// </summary>
        protected QTUAmplifier(BaseQTURModel model, Guid? id, QModule[] modules)
            : base(model, id, modules)
        {
        }
        #endregion

        #region Overridden methods

        #region Components

        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            // Throws InvalidCastException if the model does not implement
            // IComponentAwareEntityModel.
            var model = (IComponentAwareEntityModel)Model;

            // The command handler discards every value it receives, so a name sent through this
            // component changes nothing here.
            return new RemoteableComponent.WithCommand<string>(
                this,
                model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance),
                _ => { });
        }
        #endregion

        #endregion
    }
}
