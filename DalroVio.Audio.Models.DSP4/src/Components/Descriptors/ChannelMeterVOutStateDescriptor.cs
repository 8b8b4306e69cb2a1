namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Voltage singleton descriptor for a channel's output voltage meter (the RMS reading of the channel shares it).
    /// </summary>
    public sealed class ChannelMeterVOutStateDescriptor : Audio.Components.Descriptors.VoltageStateDescriptor
    {
        public static ChannelMeterVOutStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Meter VOut";
            }
        }

        public override string Description
        {
            get
            {
                return "Output voltage of the channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly ChannelMeterVOutStateDescriptor _Instance = new ChannelMeterVOutStateDescriptor();
        }

        private ChannelMeterVOutStateDescriptor() : base()
        {
        }
    }
}
