namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Voltage singleton descriptor for the external supply of the board.
    /// </summary>
    public sealed class DSP4VExtStateDescriptor : Audio.Components.Descriptors.VoltageStateDescriptor
    {
        public static DSP4VExtStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "VExt";
            }
        }

        public override string Description
        {
            get
            {
                return "External supply voltage";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4VExtStateDescriptor _Instance = new DSP4VExtStateDescriptor();
        }

        private DSP4VExtStateDescriptor() : base()
        {
        }
    }
}
