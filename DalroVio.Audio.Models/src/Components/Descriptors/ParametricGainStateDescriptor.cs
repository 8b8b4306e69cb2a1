/*
 * Holds the single descriptor for parametric filter gain, reusing GainStateDescriptor and adding
 * only a fixed name and description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter gain
    /// </summary>
    public sealed class ParametricGainStateDescriptor : DalroVio.Audio.Components.Descriptors.GainStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricGainStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; outside code must use Instance.
        /// </summary>
        private ParametricGainStateDescriptor() { }
        /// <summary>
        /// Initialized once by the runtime, so one object serves all callers.
        /// </summary>
        private static class Instancer { internal static readonly ParametricGainStateDescriptor _Instance = new ParametricGainStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parametric filter gain"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, the same on every read.
            get { return "The parametric filter gain"; }
        }
    }
}
