namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputFrequencyStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputFrequencyStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output frequency"; } }

        public override string Description { get { return "The value represents the frequency of the generated pilot tone"; } }

        private ToneOutputFrequencyStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputFrequencyStateDescriptor _Instance = new ToneOutputFrequencyStateDescriptor(); }
    }
}
