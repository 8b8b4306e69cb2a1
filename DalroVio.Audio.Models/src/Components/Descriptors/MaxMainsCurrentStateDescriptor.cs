/*
 * Provides the shared descriptor for the upper mains current limit; it inherits current-value
 * handling from CurrentStateDescriptor, the same base as the mains current reading, and differs
 * only in its text.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the mains maximum admissible current
    /// </summary>
    public sealed class MaxMainsCurrentStateDescriptor : DalroVio.Audio.Components.Descriptors.CurrentStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MaxMainsCurrentStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Blocks construction from outside, keeping this the only instance.
        /// </summary>
        private MaxMainsCurrentStateDescriptor() { }
        /// <summary>
        /// Created once on type initialization and returned by Instance.
        /// </summary>
        private static class Instancer { internal static readonly MaxMainsCurrentStateDescriptor _Instance = new MaxMainsCurrentStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Max mains current"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the maximum mains current allowed"; }
        }
    }
}
