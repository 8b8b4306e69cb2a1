namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputEnableStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static ToneOutputEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output enable"; } }

        public override string Description { get { return "The value identifies the pilot tone generator as enabled"; } }

        private ToneOutputEnableStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputEnableStateDescriptor _Instance = new ToneOutputEnableStateDescriptor(); }
    }
}
