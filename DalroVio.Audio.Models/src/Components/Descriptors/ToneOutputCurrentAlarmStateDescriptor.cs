namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputCurrentAlarmStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneOutputCurrentAlarmStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output current alarm"; } }

        public override string Description { get { return "The value identifies the output pilot tone current as out of range"; } }

        private ToneOutputCurrentAlarmStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputCurrentAlarmStateDescriptor _Instance = new ToneOutputCurrentAlarmStateDescriptor(); }
    }
}
