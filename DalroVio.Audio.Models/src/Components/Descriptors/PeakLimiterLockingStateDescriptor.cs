using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter locking value
    /// </summary>
    public sealed class PeakLimiterLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instance is the only access path.
        /// </summary>
        private PeakLimiterLockingStateDescriptor() { }
        /// <summary>
        /// The static readonly field is initialised lazily and exactly once.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterLockingStateDescriptor _Instance = new PeakLimiterLockingStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Short name for the locked stage; Description comes from LockingStateDescriptor.
            get { return "Peak limiter"; }
        }
    }
}
