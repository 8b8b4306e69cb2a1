using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The subnet mask currently used by the device. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class CurrentSubnetMaskStateDescriptor : StateDescriptor
    {
        public static CurrentSubnetMaskStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Current subnet mask";
            }
        }

        public override string Description
        {
            get
            {
                return "The subnet mask currently used by the device";
            }
        }

        //Prevents the creation of instances
        private CurrentSubnetMaskStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly CurrentSubnetMaskStateDescriptor _Instance = new CurrentSubnetMaskStateDescriptor();
        }
    }
}
