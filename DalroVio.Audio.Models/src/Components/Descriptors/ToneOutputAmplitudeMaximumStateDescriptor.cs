namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputAmplitudeMaximumStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputAmplitudeMaximumStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output amplitude maximum"; } }

        public override string Description { get { return "The value represents the highest accepted amplitude of the output pilot tone"; } }

        private ToneOutputAmplitudeMaximumStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputAmplitudeMaximumStateDescriptor _Instance = new ToneOutputAmplitudeMaximumStateDescriptor(); }
    }
}
