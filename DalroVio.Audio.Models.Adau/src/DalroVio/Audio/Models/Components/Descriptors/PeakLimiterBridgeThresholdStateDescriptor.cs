namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class PeakLimiterBridgeThresholdStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static PeakLimiterBridgeThresholdStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Peak limiter bridge threshold"; } }

        public override string Description { get { return "The value represents the threshold of the peak limiter of a bridged channel pair"; } }

        private PeakLimiterBridgeThresholdStateDescriptor() { }

        private static class Instancer { internal static readonly PeakLimiterBridgeThresholdStateDescriptor _Instance = new PeakLimiterBridgeThresholdStateDescriptor(); }
    }
}
