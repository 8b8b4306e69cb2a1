namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputFrequencyStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneInputFrequencyStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input frequency"; } }

        public override string Description { get { return "The value represents the frequency of the input pilot tone"; } }

        private ToneInputFrequencyStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputFrequencyStateDescriptor _Instance = new ToneInputFrequencyStateDescriptor(); }
    }
}
