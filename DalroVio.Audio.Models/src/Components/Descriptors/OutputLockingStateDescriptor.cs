using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output stage locking
    /// </summary>
    public sealed class OutputLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so Instance holds the only object of this type.
        /// </summary>
        private OutputLockingStateDescriptor() { }
        /// <summary>
        /// Created on first read of Instance; the runtime initialises the static field only once,
        /// even across threads.
        /// </summary>
        private static class Instancer { internal static readonly OutputLockingStateDescriptor _Instance = new OutputLockingStateDescriptor(); }

    #endregion // Singleton Instancer


        /// <inherited />
        public override string Name
        {
            // Description is inherited from LockingStateDescriptor, since only Name is overridden.
            get { return "Output stage locking"; }
        }
    }
}
