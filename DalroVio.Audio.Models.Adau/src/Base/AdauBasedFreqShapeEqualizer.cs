using System.Linq;
using DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// The frequency shaping of an RMS limiter: the filters that weigh the signal the
    /// frequency-dependent limiter measures. It has no gain or delay of its own on the device (their
    /// components do not exist); its filters send their settings through the limiter's channel.
    /// </summary>
    public sealed class AdauBasedFreqShapeEqualizer : AdauBasedEqualizer
    {
        internal AdauBasedFreqShapeEqualizer()
        {
            IsReadable = true;
        }

        /// <summary>
        /// The RMS limiter the shaping belongs to.
        /// </summary>
        public RMSLimiter Limiter => (RMSLimiter)((IComponentContainer)this).Parent;

        public AdauBasedChannel Channel => Limiter.Channel;

        public AdauBasedFreqShapeEqualizerLayer Layer => (AdauBasedFreqShapeEqualizerLayer)Layers.First();

        protected override string GetEqualizerName() => "Frequency Shaping Eq";

        protected override string GetContainerName() => "FrequencyShaping" + base.GetContainerName();

        protected override int GetChannelNumber() => Channel.GlobalIndexForUser;

        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            Add(new AdauBasedFreqShapeEqualizerLayer());
        }

        /// <summary>
        /// The shaping's gain and delay are no DSP parameters: local components that do not exist.
        /// </summary>
        protected override IEditableComponent<double> CreateGainComponent()
            => new EditableComponent<double>(this, GetStateDetails<IStateDetails<double>>(OutputAttenuationStateDescriptor.Instance)) { Exist = false };

        protected override IEditableComponent<double> CreateDelayComponent()
            => new EditableComponent<double>(this, GetStateDetails<IStateDetails<double>>(OutputEqualizerDelayStateDescriptor.Instance)) { Exist = false };

        /// <summary>
        /// State details come from the device model, so the limits follow the device type.
        /// </summary>
        public override T GetStateDetails<T>(StateDescriptor descriptor)
            => ((IComponentAwareEntityModel)Channel.Module.Device.Model).GetStateDetails<T>(descriptor);
    }
}
