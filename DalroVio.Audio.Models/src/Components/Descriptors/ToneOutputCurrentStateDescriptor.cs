namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputCurrentStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputCurrentStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output current"; } }

        public override string Description { get { return "The value represents the measured current of the output pilot tone"; } }

        private ToneOutputCurrentStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputCurrentStateDescriptor _Instance = new ToneOutputCurrentStateDescriptor(); }
    }
}
