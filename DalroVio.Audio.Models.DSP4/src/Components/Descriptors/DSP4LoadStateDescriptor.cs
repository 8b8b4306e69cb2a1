namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the DSP processing load reading (current and peak share it).
    /// </summary>
    public sealed class DSP4LoadStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DSP4LoadStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "DSP Load";
            }
        }

        public override string Description
        {
            get
            {
                return "DSP Load";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4LoadStateDescriptor _Instance = new DSP4LoadStateDescriptor();
        }

        private DSP4LoadStateDescriptor() : base()
        {
        }
    }
}
