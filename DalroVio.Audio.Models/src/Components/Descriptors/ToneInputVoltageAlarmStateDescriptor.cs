namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputVoltageAlarmStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneInputVoltageAlarmStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input voltage alarm"; } }

        public override string Description { get { return "The value identifies the input pilot tone voltage as out of range"; } }

        private ToneInputVoltageAlarmStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputVoltageAlarmStateDescriptor _Instance = new ToneInputVoltageAlarmStateDescriptor(); }
    }
}
