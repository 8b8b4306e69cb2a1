namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputAmplitudeMinimumStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputAmplitudeMinimumStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output amplitude minimum"; } }

        public override string Description { get { return "The value represents the lowest accepted amplitude of the output pilot tone"; } }

        private ToneOutputAmplitudeMinimumStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputAmplitudeMinimumStateDescriptor _Instance = new ToneOutputAmplitudeMinimumStateDescriptor(); }
    }
}
