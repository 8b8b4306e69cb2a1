using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The locking of the damping control. The sources name this descriptor and not its texts: the name and description are
    /// written plainly after the state.
    /// </summary>
    public sealed class DampingControlLockingStateDescriptor : EnumerableStateDescriptor
    {
        public static DampingControlLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name
        {
            get
            {
                return "Damping control locking";
            }
        }

        public override string Description
        {
            get
            {
                return "The locking of the damping control";
            }
        }

        //Prevents the creation of instances
        private DampingControlLockingStateDescriptor()
        {
        }

        private static class Instancer
        {
            internal static readonly DampingControlLockingStateDescriptor _Instance = new DampingControlLockingStateDescriptor();
        }
    }
}
