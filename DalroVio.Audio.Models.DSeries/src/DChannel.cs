/*
 * Models one D-Series channel by adding an input voltage level component to the attenuable channel
 * it inherits. The component is built in InitializeComponents from the discrete details registered
 * on the amplifier's model, is listed after the inherited components, and is fed from meter
 * updates. It is reset to its default whenever the link goes down or a status update reports no
 * signal on this channel. Initialize requires the owning module to be a DModule.
 */
using System;
using System.Collections.Generic;
using DalroVio.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Represents a D-Series channel in a remoteable device
    /// </summary>
    public class DChannel : AttenuableChannel
    {
        /// <summary>
        /// Gets the <see cref="IComponent"/> representing the input voltage level
        /// </summary>
        public new RemoteComponent<int> InputVoltageLevel { get; private set; }

        /// <summary>
        /// Wraps the base call so the iterator below can yield the inherited components first and
        /// then append its own.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <inheritdoc/>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
                yield return component;
            // InputVoltageLevel is assigned only in InitializeComponents, so an enumeration made
            // before that yields null here.
            yield return InputVoltageLevel;
        }

        /// <inheritdoc/>
        protected override void Initialize()
        {
            base.Initialize();
            if (!(Module is DModule))
                throw new System.InvalidOperationException("DChannel component container can be only used inside a DModule component container");
        }

        /// <inheritdoc/>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // The cast relies on the model implementing IComponentAwareEntityModel; a DAmplifier
            // is always built from a BaseDRModel, which does.
            var model = (IComponentAwareEntityModel)Module.Amplifier.Model;
            var details = model.GetStateDetails<DiscreteStateDetails>(InputVoltageLevelStateDescriptor.Instance);
            InputVoltageLevel = new RemoteComponent<int>(this, details);
        }

        /// <inheritdoc/>
        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            // The component is invalidated first and then given its default value, so after a link
            // loss it holds the default instead of the last value that was measured.
            InputVoltageLevel.InvalidateRemoteState();
            InputVoltageLevel.UpdateRemoteState(InputVoltageLevel.StateDetails.Default);
        }

        /// <inheritdoc/>
        protected override bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            if (base.OnUpdateStatusOperation(operation))
            {
                // The status is indexed by this channel's module and channel index, and the level
                // is reset only when no signal is present; otherwise it keeps its value until the
                // next meters update.
                if (!operation.Status.Modules[Module.Index].Channels[Index].IsSignalPresent)
                    InputVoltageLevel.UpdateRemoteState(InputVoltageLevel.StateDetails.Default);
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        protected override bool OnUpdateMetersOperation(UpdateMeters operation)
        {
            // The meter value is applied only when the base class accepted the operation;
            // OtherMeters holds one byte per channel, indexed by module and then by channel.
            if (base.OnUpdateMetersOperation(operation))
            {
                // The 0 to 15 range is applied by the discrete details and is not checked here.
                byte inputVoltage = operation.OtherMeters[Module.Index][Index];
                InputVoltageLevel.UpdateRemoteState(inputVoltage);
                return true;
            }
            return false;
        }
    }
}
