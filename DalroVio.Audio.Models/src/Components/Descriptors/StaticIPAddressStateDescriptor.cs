using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The IP address used when the addressing is static. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class StaticIPAddressStateDescriptor : StateDescriptor
    {
        public static StaticIPAddressStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Static IP address";
            }
        }

        public override string Description
        {
            get
            {
                return "The IP address used when the addressing is static";
            }
        }

        //Prevents the creation of instances
        private StaticIPAddressStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly StaticIPAddressStateDescriptor _Instance = new StaticIPAddressStateDescriptor();
        }
    }
}
