namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Voltage singleton descriptor for the negative 12 V supply of the board.
    /// </summary>
    public sealed class DSP4V12NegativeStateDescriptor : Audio.Components.Descriptors.VoltageStateDescriptor
    {
        public static DSP4V12NegativeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "-12V";
            }
        }

        public override string Description
        {
            get
            {
                return "Negative 12 V supply";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4V12NegativeStateDescriptor _Instance = new DSP4V12NegativeStateDescriptor();
        }

        private DSP4V12NegativeStateDescriptor() : base()
        {
        }
    }
}
