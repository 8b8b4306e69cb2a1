namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputVoltageAlarmStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneOutputVoltageAlarmStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output voltage alarm"; } }

        public override string Description { get { return "The value identifies the output pilot tone voltage as out of range"; } }

        private ToneOutputVoltageAlarmStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputVoltageAlarmStateDescriptor _Instance = new ToneOutputVoltageAlarmStateDescriptor(); }
    }
}
