using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter locking
    /// </summary>
    public sealed class ParametricLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so that only the Instancer-held object exists.
        /// </summary>
        private ParametricLockingStateDescriptor() { }
        /// <summary>
        /// Lazy, once-only creation, safe when threads read Instance at the same time.
        /// </summary>
        private static class Instancer { internal static readonly ParametricLockingStateDescriptor _Instance = new ParametricLockingStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // The short name labels the locked stage; Description is inherited from
            // LockingStateDescriptor.
            get { return "Parametric filter"; }
        }
    }
}
