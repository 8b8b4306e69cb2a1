namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the routing mode of side A of the board.
    /// </summary>
    public sealed class DSP4ARoutingModeStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4ARoutingModeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "A Routing Mode";
            }
        }

        public override string Description
        {
            get
            {
                return "Routing mode of side A";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4ARoutingModeStateDescriptor _Instance = new DSP4ARoutingModeStateDescriptor();
        }

        private DSP4ARoutingModeStateDescriptor() : base()
        {
        }
    }
}
