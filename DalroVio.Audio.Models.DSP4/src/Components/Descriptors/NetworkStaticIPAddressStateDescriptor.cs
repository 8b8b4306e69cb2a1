namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the static address of the board's network interface.
    /// </summary>
    public sealed class NetworkStaticIPAddressStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static NetworkStaticIPAddressStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Static IP Address";
            }
        }

        public override string Description
        {
            get
            {
                return "Address the board takes with manual settings";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly NetworkStaticIPAddressStateDescriptor _Instance = new NetworkStaticIPAddressStateDescriptor();
        }

        private NetworkStaticIPAddressStateDescriptor() : base()
        {
        }
    }
}
