using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// A channel with an output attenuation. The attenuation is a multi component, so the groups the
    /// channel belongs to add their own attenuation to the channel's.
    /// </summary>
    public abstract class AttenuableChannel : Channel
    {
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(50.0);

        public RemoteableMultiComponent.WithCommand<double> OutputAttenuation { get; private set; }

        public override double OverallGain { get { return OutputAttenuation.EditableState; } }

        public override double OverallGroupGain { get { return OutputAttenuation.MergedEditableState; } }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var model = (IComponentAwareEntityModel)Module.Amplifier.Model;
            // Merged attenuations add up in decibels, and a group leaving takes its part back out.
            OutputAttenuation = new RemoteableMultiComponent.WithCommand<double>(this,
                model.GetStateDetails<IStateDetails<double>>(OutputAttenuationStateDescriptor.Instance),
                (a, b) => a + b, (a, b) => a - b, OnResynchronizeOutputAttenuation, nameof(OutputAttenuation));
            OutputAttenuation.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
        }

        protected virtual void OnResynchronizeOutputAttenuation(double value)
        {
            Module.Amplifier.InvokeCommand(new SetChannelOutputAttenuation(GetIdentifier(), value), m_InvokeDelay, false);
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in base.GetComponents())
            {
                yield return component;
            }
            yield return OutputAttenuation;
        }

        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            OutputAttenuation.InvalidateRemoteState();
        }

        /// <summary>
        /// Realignment resends the channel's own attenuation after the mute.
        /// </summary>
        protected override IEnumerable<Command> GetRealignSubCommands()
        {
            foreach (var command in base.GetRealignSubCommands())
            {
                yield return command;
            }
            yield return new SetChannelOutputAttenuation(GetIdentifier(), OutputAttenuation.EditableState);
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            status.Registry.Add("attenuation", OutputAttenuation.BaseEditableState);
            return status;
        }

        /// <summary>
        /// A status saved without an attenuation leaves the current one unchanged.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);
            if (status.Registry.TryGetValue("attenuation", out var attenuation))
            {
                OutputAttenuation.BaseEditableState = Convert.ToDouble(attenuation);
            }
        }
    }
}
