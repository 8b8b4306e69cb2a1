using System;
using DalroVio.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using static DalroVio.Entities.Components.Base.RemoteableComponent;

using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Represents the D-Series amplifier.
    /// </summary>
    public partial class DAmplifier : Amplifier
    {
        /// <summary>
        /// Gets the modules inside the amplifier.
        /// </summary>
        public new DModule[] Modules { get { return (DModule[])base.Modules; } }

        /// <summary>
        /// Initialize a new <see cref="DAmplifier"/>
        /// </summary>
        /// <param name="model">The model for this amplifier</param>
        /// <param name="id">The unique identifier of the entity, if any; otherwise null</param>
        public DAmplifier(BaseDRModel model, Guid? id) :
            this(model, id, new DModule[] { new DModule(new DChannel[] { new DChannel(), new DChannel() }) })
        {
        }

        protected DAmplifier(BaseDRModel model, Guid? id, DModule[] modules)
            : base(model, id, modules)
        {
        }

        /// <inheritdoc/>
        protected override WithCommand<string> CreateNameComponent()
        {
            // The cast assumes the model is remoteable, which the constructor guarantees by taking
            // a BaseDRModel.
            var model = (IComponentAwareEntityModel)Model;
            var details = model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance);
            // The setter action is empty, so local name changes are never sent to the device.
            return new WithCommand<string>(this, details, value => { });
        }
    }
}
