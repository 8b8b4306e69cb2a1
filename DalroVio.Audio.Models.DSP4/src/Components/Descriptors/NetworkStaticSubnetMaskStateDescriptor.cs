namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the static subnet mask of the board's network interface.
    /// </summary>
    public sealed class NetworkStaticSubnetMaskStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static NetworkStaticSubnetMaskStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Static Subnet Mask";
            }
        }

        public override string Description
        {
            get
            {
                return "Subnet mask the board takes with manual settings";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly NetworkStaticSubnetMaskStateDescriptor _Instance = new NetworkStaticSubnetMaskStateDescriptor();
        }

        private NetworkStaticSubnetMaskStateDescriptor() : base()
        {
        }
    }
}
