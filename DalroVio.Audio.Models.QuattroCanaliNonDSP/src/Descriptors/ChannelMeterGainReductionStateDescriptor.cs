using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors
{
    /// <summary>
    /// Describes the gain reduction applied on the channel.
    /// </summary>
    public sealed class ChannelMeterGainReductionStateDescriptor : NumericalStateDescriptor
    {
        private ChannelMeterGainReductionStateDescriptor() { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ChannelMeterGainReductionStateDescriptor Instance { get { return Instancer._Instance; } }

        private static class Instancer { internal static readonly ChannelMeterGainReductionStateDescriptor _Instance = new ChannelMeterGainReductionStateDescriptor(); }

        /// <inherited />
        public override string Name
        {
            get { return "Gain reduction"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The gain reduction applied on the channel"; }
        }
    }
}
