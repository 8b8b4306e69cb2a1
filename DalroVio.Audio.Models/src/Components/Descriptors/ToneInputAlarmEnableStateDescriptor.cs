namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputAlarmEnableStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneInputAlarmEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input alarm enable"; } }

        public override string Description { get { return "The value identifies the input pilot tone alarm as enabled"; } }

        private ToneInputAlarmEnableStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputAlarmEnableStateDescriptor _Instance = new ToneInputAlarmEnableStateDescriptor(); }
    }
}
