/*
 * Holds the shared descriptor for the channel output voltage value, inheriting from
 * VoltageStateDescriptor and contributing only a fixed name and description.
 */
using System.Linq;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output voltage value
    /// </summary>
    public sealed class OutputVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so code outside this class cannot create one.
        /// </summary>
        private OutputVoltageStateDescriptor() { }
        /// <summary>
        /// The runtime initializes this once, so Instance always returns it.
        /// </summary>
        private static class Instancer { internal static readonly OutputVoltageStateDescriptor _Instance = new OutputVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text, identical for every caller.
            get { return "Channel output voltage as read from device"; }
        }
    }
}
