namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Boolean singleton descriptor for the power led of the board.
    /// </summary>
    public sealed class PowerLedStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static PowerLedStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Power Led";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the power led is on";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly PowerLedStateDescriptor _Instance = new PowerLedStateDescriptor();
        }

        private PowerLedStateDescriptor() : base()
        {
        }
    }
}
