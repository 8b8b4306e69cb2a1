using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The IP address currently used by the device. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CurrentIPAddressStateDescriptor : StateDescriptor
    {
        public static CurrentIPAddressStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Current IP address";
            }
        }

        public override string Description
        {
            get
            {
                return "The IP address currently used by the device";
            }
        }

        //Prevents the creation of instances
        private CurrentIPAddressStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CurrentIPAddressStateDescriptor _Instance = new CurrentIPAddressStateDescriptor();
        }
    }
}
