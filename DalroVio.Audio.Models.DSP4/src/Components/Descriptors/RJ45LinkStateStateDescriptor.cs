namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the link state of an RJ-45 port.
    /// </summary>
    public sealed class RJ45LinkStateStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static RJ45LinkStateStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "RJ45 link state";
            }
        }

        public override string Description
        {
            get
            {
                return "The value identifies the current link state of the RJ45 port";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly RJ45LinkStateStateDescriptor _Instance = new RJ45LinkStateStateDescriptor();
        }

        private RJ45LinkStateStateDescriptor() : base()
        {
        }
    }
}
