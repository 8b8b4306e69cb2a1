/*
 * Holds the single descriptor for the channel output current value, built on
 * CurrentStateDescriptor and adding only a fixed name and description.
 */
using System.Linq;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output current value
    /// </summary>
    public sealed class OutputCurrentStateDescriptor : DalroVio.Audio.Components.Descriptors.CurrentStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputCurrentStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor keeps outside code from making another instance.
        /// </summary>
        private OutputCurrentStateDescriptor() { }
        /// <summary>
        /// The runtime executes this initializer once, so Instance returns one object.
        /// </summary>
        private static class Instancer { internal static readonly OutputCurrentStateDescriptor _Instance = new OutputCurrentStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output current"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text for the description.
            get { return "Channel output current, as read from the device"; }
        }
    }
}
