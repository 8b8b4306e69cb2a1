using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Whether a cable is plugged into the RJ45 port. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class RJ45PresenceStateDescriptor : BooleanStateDescriptor
    {
        public static RJ45PresenceStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "RJ45 presence";
            }
        }

        public override string Description
        {
            get
            {
                return "Whether a cable is plugged into the RJ45 port";
            }
        }

        //Prevents the creation of instances
        private RJ45PresenceStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly RJ45PresenceStateDescriptor _Instance = new RJ45PresenceStateDescriptor();
        }
    }
}
