using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the maximum output voltage locking
    /// </summary>
    public sealed class MaxOutputVoltageLockingStateDescriptor : LockingStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MaxOutputVoltageLockingStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; the single shared object is exposed through Instance.
        /// </summary>
        private MaxOutputVoltageLockingStateDescriptor() { }
        /// <summary>
        /// The instance is created on first use of Instance, and only once, because static readonly
        /// initialisation runs a single time per type.
        /// </summary>
        private static class Instancer { internal static readonly MaxOutputVoltageLockingStateDescriptor _Instance = new MaxOutputVoltageLockingStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Only Name is overridden here, so Description comes unchanged from
            // LockingStateDescriptor.
            get { return "Max output voltage"; }
        }
    }
}
