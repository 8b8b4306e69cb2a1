namespace DalroVio.Audio.Models.Adau.Base.Components.Descriptors
{
    public sealed class ClipAdcAlarmStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ClipAdcAlarmStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Clip ADC alarm"; } }

        public override string Description { get { return "The value identifies the input converter as clipping"; } }

        private ClipAdcAlarmStateDescriptor() { }

        private static class Instancer { internal static readonly ClipAdcAlarmStateDescriptor _Instance = new ClipAdcAlarmStateDescriptor(); }
    }
}
