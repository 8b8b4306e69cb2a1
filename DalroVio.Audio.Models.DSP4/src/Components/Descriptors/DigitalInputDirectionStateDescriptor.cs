namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the direction of a digital input stream.
    /// </summary>
    public sealed class DigitalInputDirectionStateDescriptor : Audio.Components.Descriptors.BooleanStateDescriptor
    {
        public static DigitalInputDirectionStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital input direction";
            }
        }

        public override string Description
        {
            get
            {
                return "Digital input direction";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DigitalInputDirectionStateDescriptor _Instance = new DigitalInputDirectionStateDescriptor();
        }

        private DigitalInputDirectionStateDescriptor() : base()
        {
        }
    }
}
