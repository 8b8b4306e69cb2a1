namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class RMSLimiterThresholdStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static RMSLimiterThresholdStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "RMS limiter threshold"; } }

        public override string Description { get { return "The value represents the threshold of the RMS limiter"; } }

        private RMSLimiterThresholdStateDescriptor() { }

        private static class Instancer { internal static readonly RMSLimiterThresholdStateDescriptor _Instance = new RMSLimiterThresholdStateDescriptor(); }
    }
}
