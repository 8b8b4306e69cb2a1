namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneOutputVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneOutputVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone output voltage"; } }

        public override string Description { get { return "The value represents the measured voltage of the output pilot tone"; } }

        private ToneOutputVoltageStateDescriptor() { }

        private static class Instancer { internal static readonly ToneOutputVoltageStateDescriptor _Instance = new ToneOutputVoltageStateDescriptor(); }
    }
}
