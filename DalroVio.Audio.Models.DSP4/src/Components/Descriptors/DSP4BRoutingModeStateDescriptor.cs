namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the routing mode of side B of the board.
    /// </summary>
    public sealed class DSP4BRoutingModeStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DSP4BRoutingModeStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "B Routing Mode";
            }
        }

        public override string Description
        {
            get
            {
                return "Routing mode of side B";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DSP4BRoutingModeStateDescriptor _Instance = new DSP4BRoutingModeStateDescriptor();
        }

        private DSP4BRoutingModeStateDescriptor() : base()
        {
        }
    }
}
