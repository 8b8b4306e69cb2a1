using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The link state of the RJ45 port. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class RJ45LinkStateDescriptor : EnumerableStateDescriptor
    {
        public static RJ45LinkStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "RJ45 link";
            }
        }

        public override string Description
        {
            get
            {
                return "The link state of the RJ45 port";
            }
        }

        //Prevents the creation of instances
        private RJ45LinkStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly RJ45LinkStateDescriptor _Instance = new RJ45LinkStateDescriptor();
        }
    }
}
