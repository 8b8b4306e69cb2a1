/*
 * Provides the shared descriptor for the channel output current level as a discrete state through
 * DiscreteStateDescriptor, rather than the CurrentStateDescriptor base that
 * OutputCurrentStateDescriptor uses.
 */
using System.Linq;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output current level
    /// </summary>
    public sealed class OutputCurrentLevelStateDescriptor : DalroVio.Audio.Components.Descriptors.DiscreteStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputCurrentLevelStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only the nested Instancer constructs it.
        /// </summary>
        private OutputCurrentLevelStateDescriptor() { }
        /// <summary>
        /// Created once by runtime type initialization and shared by all callers.
        /// </summary>
        private static class Instancer { internal static readonly OutputCurrentLevelStateDescriptor _Instance = new OutputCurrentLevelStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output current level"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "Channel output current level, as read from the device"; }
        }
    }
}
