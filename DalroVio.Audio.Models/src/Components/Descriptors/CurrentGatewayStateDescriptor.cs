using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The gateway currently used by the device. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CurrentGatewayStateDescriptor : StateDescriptor
    {
        public static CurrentGatewayStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Current gateway";
            }
        }

        public override string Description
        {
            get
            {
                return "The gateway currently used by the device";
            }
        }

        //Prevents the creation of instances
        private CurrentGatewayStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CurrentGatewayStateDescriptor _Instance = new CurrentGatewayStateDescriptor();
        }
    }
}
