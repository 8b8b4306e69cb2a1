using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter locking value
    /// </summary>
    public sealed class PowerLimiterLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so this descriptor is reached only through Instance.
        /// </summary>
        private PowerLimiterLockingStateDescriptor() { }
        /// <summary>
        /// Lazy, once-only creation, safe when threads first read Instance together.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterLockingStateDescriptor _Instance = new PowerLimiterLockingStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Short name for the locked stage; Description is inherited from
            // LockingStateDescriptor.
            get { return "Power limiter"; }
        }
    }
}
