namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Numerical singleton descriptor for the larger of the peak and power limiter reductions of a channel.
    /// </summary>
    public sealed class ChannelMeterTotalLimiterGainReductionStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ChannelMeterTotalLimiterGainReductionStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Meter Total Limiter GR";
            }
        }

        public override string Description
        {
            get
            {
                return "Total gain reduction of the output channel's limiters";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ChannelMeterTotalLimiterGainReductionStateDescriptor _Instance = new ChannelMeterTotalLimiterGainReductionStateDescriptor();
        }

        private ChannelMeterTotalLimiterGainReductionStateDescriptor() : base()
        {
        }
    }
}
