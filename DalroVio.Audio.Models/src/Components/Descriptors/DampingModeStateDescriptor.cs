using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The mode of the damping control. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class DampingModeStateDescriptor : EnumerableStateDescriptor
    {
        public static DampingModeStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Damping mode";
            }
        }

        public override string Description
        {
            get
            {
                return "The mode of the damping control";
            }
        }

        //Prevents the creation of instances
        private DampingModeStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly DampingModeStateDescriptor _Instance = new DampingModeStateDescriptor();
        }
    }
}
