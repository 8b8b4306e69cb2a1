using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter attack time value
    /// </summary>
    public sealed class PeakLimiterAttackTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterAttackTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; use Instance.
        /// </summary>
        private PeakLimiterAttackTimeStateDescriptor() { }
        /// <summary>
        /// Created on first read of Instance and only once, because of static field initialisation.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterAttackTimeStateDescriptor _Instance = new PeakLimiterAttackTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // A plain numerical state; units and range come from NumericalStateDescriptor, not
            // from this class.
            get { return "Peak limiter attack time"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the attack time of the peak limiter"; }
        }
    }
}
