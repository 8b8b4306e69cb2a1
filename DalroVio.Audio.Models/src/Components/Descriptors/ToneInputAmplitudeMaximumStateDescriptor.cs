namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputAmplitudeMaximumStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneInputAmplitudeMaximumStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input amplitude maximum"; } }

        public override string Description { get { return "The value represents the highest accepted amplitude of the input pilot tone"; } }

        private ToneInputAmplitudeMaximumStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputAmplitudeMaximumStateDescriptor _Instance = new ToneInputAmplitudeMaximumStateDescriptor(); }
    }
}
