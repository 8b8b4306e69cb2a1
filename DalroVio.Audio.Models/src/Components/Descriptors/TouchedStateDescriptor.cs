using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether the device has been touched on its front panel. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class TouchedStateDescriptor : BooleanStateDescriptor
    {
        public static TouchedStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Touched";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether the device has been touched on its front panel";
            }
        }

        //Prevents the creation of instances
        private TouchedStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly TouchedStateDescriptor _Instance = new TouchedStateDescriptor();
        }
    }
}
