using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The subnet mask used when the addressing is static. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class StaticSubnetMaskStateDescriptor : StateDescriptor
    {
        public static StaticSubnetMaskStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Static subnet mask";
            }
        }

        public override string Description
        {
            get
            {
                return "The subnet mask used when the addressing is static";
            }
        }

        //Prevents the creation of instances
        private StaticSubnetMaskStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly StaticSubnetMaskStateDescriptor _Instance = new StaticSubnetMaskStateDescriptor();
        }
    }
}
