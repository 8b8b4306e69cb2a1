namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Gain singleton descriptor for the external input gain the board reports.
    /// </summary>
    public sealed class DSP4ExternalInputGainStateDescriptor : Audio.Components.Descriptors.GainStateDescriptor
    {
        public static DSP4ExternalInputGainStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "External Input Gain";
            }
        }

        public override string Description
        {
            get
            {
                return "Gain of the external input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4ExternalInputGainStateDescriptor _Instance = new DSP4ExternalInputGainStateDescriptor();
        }

        private DSP4ExternalInputGainStateDescriptor() : base()
        {
        }
    }
}
