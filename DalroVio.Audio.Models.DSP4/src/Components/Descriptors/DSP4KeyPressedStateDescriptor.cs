namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the key the board reports pressed.
    /// </summary>
    public sealed class DSP4KeyPressedStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4KeyPressedStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Key Pressed";
            }
        }

        public override string Description
        {
            get
            {
                return "Key pressed on the board";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4KeyPressedStateDescriptor _Instance = new DSP4KeyPressedStateDescriptor();
        }

        private DSP4KeyPressedStateDescriptor() : base()
        {
        }
    }
}
