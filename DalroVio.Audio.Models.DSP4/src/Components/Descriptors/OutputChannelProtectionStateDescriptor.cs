namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the protection flag of an output channel.
    /// </summary>
    public sealed class OutputChannelProtectionStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static OutputChannelProtectionStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Protection";
            }
        }

        public override string Description
        {
            get
            {
                return "Protection of the output channel";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly OutputChannelProtectionStateDescriptor _Instance = new OutputChannelProtectionStateDescriptor();
        }

        private OutputChannelProtectionStateDescriptor() : base()
        {
        }
    }
}
