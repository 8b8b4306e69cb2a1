using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The MAC address of the device. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CurrentMACAddressStateDescriptor : StateDescriptor
    {
        public static CurrentMACAddressStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Current MAC address";
            }
        }

        public override string Description
        {
            get
            {
                return "The MAC address of the device";
            }
        }

        //Prevents the creation of instances
        private CurrentMACAddressStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CurrentMACAddressStateDescriptor _Instance = new CurrentMACAddressStateDescriptor();
        }
    }
}
