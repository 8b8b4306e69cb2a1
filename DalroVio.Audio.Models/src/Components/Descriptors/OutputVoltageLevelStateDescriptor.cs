/*
 * Provides the single descriptor for the channel output voltage level as a discrete state via
 * DiscreteStateDescriptor, whereas the output voltage descriptor uses VoltageStateDescriptor.
 */
using System.Linq;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output voltage level
    /// </summary>
    public sealed class OutputVoltageLevelStateDescriptor : DalroVio.Audio.Components.Descriptors.DiscreteStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputVoltageLevelStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instance is the only route to an object.
        /// </summary>
        private OutputVoltageLevelStateDescriptor() { }
        /// <summary>
        /// Set once during runtime type initialization and shared by every caller.
        /// </summary>
        private static class Instancer { internal static readonly OutputVoltageLevelStateDescriptor _Instance = new OutputVoltageLevelStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output voltage level"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text returned on every read.
            get { return "Channel output voltage level as read from device"; }
        }
    }
}
