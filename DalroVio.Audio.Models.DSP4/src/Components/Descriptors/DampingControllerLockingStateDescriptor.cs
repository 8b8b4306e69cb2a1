namespace DalroVio.Audio.Models.DSP4.Components.Descriptors
{
    /// <summary>
    /// Enumerable singleton descriptor for the locking type of a channel's damping control.
    /// </summary>
    public sealed class DampingControllerLockingStateDescriptor : Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        public static DampingControllerLockingStateDescriptor Instance
        {
            get => Instancer._Instance;
        }

        public override string Name
        {
            get
            {
                return "Damping Locking";
            }
        }

        public override string Description
        {
            get
            {
                return "Locking of the damping control";
            }
        }

        /// <summary>
        /// Nested holder with an explicit static constructor, so the instance is created on first
        /// access to Instance.
        /// </summary>
        private static class Instancer
        {
            static Instancer() { }

            internal static readonly DampingControllerLockingStateDescriptor _Instance = new DampingControllerLockingStateDescriptor();
        }

        private DampingControllerLockingStateDescriptor() : base()
        {
        }
    }
}
