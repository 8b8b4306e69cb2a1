using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The gateway used when the addressing is static. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class StaticGatewayStateDescriptor : StateDescriptor
    {
        public static StaticGatewayStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Static gateway";
            }
        }

        public override string Description
        {
            get
            {
                return "The gateway used when the addressing is static";
            }
        }

        //Prevents the creation of instances
        private StaticGatewayStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly StaticGatewayStateDescriptor _Instance = new StaticGatewayStateDescriptor();
        }
    }
}
