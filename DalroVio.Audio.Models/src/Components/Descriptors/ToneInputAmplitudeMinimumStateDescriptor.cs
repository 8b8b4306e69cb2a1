namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputAmplitudeMinimumStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneInputAmplitudeMinimumStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input amplitude minimum"; } }

        public override string Description { get { return "The value represents the lowest accepted amplitude of the input pilot tone"; } }

        private ToneInputAmplitudeMinimumStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputAmplitudeMinimumStateDescriptor _Instance = new ToneInputAmplitudeMinimumStateDescriptor(); }
    }
}
