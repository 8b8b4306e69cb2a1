namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the level of a digital input stream.
    /// </summary>
    public sealed class DigitalInputAmplitudeStateDescriptor : Audio.Components.Descriptors.NumericalStateDescriptor
    {
        public static DigitalInputAmplitudeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Digital input amplitude";
            }
        }

        public override string Description
        {
            get
            {
                return "Digital input amplitude";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DigitalInputAmplitudeStateDescriptor _Instance = new DigitalInputAmplitudeStateDescriptor();
        }

        private DigitalInputAmplitudeStateDescriptor() : base()
        {
        }
    }
}
