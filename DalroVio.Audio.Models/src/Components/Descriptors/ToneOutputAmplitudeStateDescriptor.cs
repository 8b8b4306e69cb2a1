namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputAmplitudeStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputAmplitudeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output amplitude"; } }

        public override string Description { get { return "The value represents the amplitude of the generated pilot tone"; } }

        private ToneOutputAmplitudeStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputAmplitudeStateDescriptor _Instance = new ToneOutputAmplitudeStateDescriptor(); }
    }
}
