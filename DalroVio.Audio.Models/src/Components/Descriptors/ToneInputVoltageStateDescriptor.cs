namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class ToneInputVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static ToneInputVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Tone input voltage"; } }

        public override string Description { get { return "The value represents the measured voltage of the input pilot tone"; } }

        private ToneInputVoltageStateDescriptor() { }

        private static class Instancer { internal static readonly ToneInputVoltageStateDescriptor _Instance = new ToneInputVoltageStateDescriptor(); }
    }
}
