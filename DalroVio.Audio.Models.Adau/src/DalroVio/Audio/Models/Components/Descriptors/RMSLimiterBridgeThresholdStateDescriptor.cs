namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class RMSLimiterBridgeThresholdStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static RMSLimiterBridgeThresholdStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "RMS limiter bridge threshold"; } }

        public override string Description { get { return "The value represents the threshold of the RMS limiter of a bridged channel pair"; } }

        private RMSLimiterBridgeThresholdStateDescriptor() { }

        private static class Instancer { internal static readonly RMSLimiterBridgeThresholdStateDescriptor _Instance = new RMSLimiterBridgeThresholdStateDescriptor(); }
    }
}
