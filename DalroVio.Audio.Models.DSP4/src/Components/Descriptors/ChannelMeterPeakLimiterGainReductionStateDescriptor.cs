/*
 * Describes a channel meter's peak limiter gain reduction as a numerical state, shared as one
 * instance; its name and description differ only in the space in "Channel Meter".
 */
namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    public sealed class ChannelMeterPeakLimiterGainReductionStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ChannelMeterPeakLimiterGainReductionStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Channel Meter Peak Limiter Gain Reduction";
            }
        }

        public override string Description
        {
            get
            {
                return "ChannelMeter Peak Limiter Gain Reduction";
            }
        }

        /// <summary>
        /// The empty static constructor stops the runtime from initializing _Instance early, so the
        /// descriptor is built on the first read of Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ChannelMeterPeakLimiterGainReductionStateDescriptor _Instance = new ChannelMeterPeakLimiterGainReductionStateDescriptor();
        }

        private ChannelMeterPeakLimiterGainReductionStateDescriptor() : base()
        {
        }
    }
}
