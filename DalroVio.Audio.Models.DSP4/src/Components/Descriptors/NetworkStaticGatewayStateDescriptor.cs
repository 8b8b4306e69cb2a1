namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the static gateway of the board's network interface.
    /// </summary>
    public sealed class NetworkStaticGatewayStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static NetworkStaticGatewayStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Static Gateway";
            }
        }

        public override string Description
        {
            get
            {
                return "Gateway the board takes with manual settings";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly NetworkStaticGatewayStateDescriptor _Instance = new NetworkStaticGatewayStateDescriptor();
        }

        private NetworkStaticGatewayStateDescriptor() : base()
        {
        }
    }
}
