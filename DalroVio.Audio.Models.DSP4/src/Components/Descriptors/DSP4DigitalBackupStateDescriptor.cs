namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for what the board falls back to when the digital input is lost.
    /// </summary>
    public sealed class DSP4DigitalBackupStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4DigitalBackupStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital Backup";
            }
        }

        public override string Description
        {
            get
            {
                return "Backup of the digital input";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4DigitalBackupStateDescriptor _Instance = new DSP4DigitalBackupStateDescriptor();
        }

        private DSP4DigitalBackupStateDescriptor() : base()
        {
        }
    }
}
