namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputAlarmEnableStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneOutputAlarmEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output alarm enable"; } }

        public override string Description { get { return "The value identifies the output pilot tone alarm as enabled"; } }

        private ToneOutputAlarmEnableStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputAlarmEnableStateDescriptor _Instance = new ToneOutputAlarmEnableStateDescriptor(); }
    }
}
