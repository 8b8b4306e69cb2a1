namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Singleton descriptor for the MAC address of the board's network interface.
    /// </summary>
    public sealed class NetworkMacAddressStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        public static NetworkMacAddressStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "MAC Address";
            }
        }

        public override string Description
        {
            get
            {
                return "MAC address of the network interface";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly NetworkMacAddressStateDescriptor _Instance = new NetworkMacAddressStateDescriptor();
        }

        private NetworkMacAddressStateDescriptor() : base()
        {
        }
    }
}
