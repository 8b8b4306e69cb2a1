/*
 * Provides the shared locking descriptor for the miscellaneous stage; it overrides only Name from
 * LockingStateDescriptor, so Description comes from that base or above.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the miscellaneous locking
    /// </summary>
    public sealed class MiscellaneousLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MiscellaneousLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer can create it.
        /// </summary>
        private MiscellaneousLockingStateDescriptor() { }
        /// <summary>
        /// The runtime initializes this once, yielding one shared object.
        /// </summary>
        private static class Instancer { internal static readonly MiscellaneousLockingStateDescriptor _Instance = new MiscellaneousLockingStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Miscellaneous stage locking"; }
        }
    }
}
