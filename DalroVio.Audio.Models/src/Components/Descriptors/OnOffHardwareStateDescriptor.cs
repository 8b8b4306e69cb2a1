/*
 * Offers the single descriptor for the hardware on/off state as a boolean state via
 * BooleanStateDescriptor, unlike the software switch descriptor, which derives from
 * OnOffStateDescriptor.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the hardware on-off functionality
    /// </summary>
    public sealed class OnOffHardwareStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OnOffHardwareStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, leaving Instance as the only source.
        /// </summary>
        private OnOffHardwareStateDescriptor() { }
        /// <summary>
        /// The runtime runs this initializer once for all callers.
        /// </summary>
        private static class Instancer { internal static readonly OnOffHardwareStateDescriptor _Instance = new OnOffHardwareStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "On/Off hardware"; }
        }

        /// <inherited />
        public override string Description
        {
            // Short fixed text returned on every read.
            get { return "Hardware on/off state"; }
        }
    }
}
