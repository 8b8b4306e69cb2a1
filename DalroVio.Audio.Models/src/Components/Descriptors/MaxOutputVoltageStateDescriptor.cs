/*
 * Defines the shared descriptor for the maximum output voltage, built on VoltageStateDescriptor;
 * besides the singleton setup it contributes only its name and description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the maximum voltage output
    /// </summary>
    public sealed class MaxOutputVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MaxOutputVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so Instance is the only access path.
        /// </summary>
        private MaxOutputVoltageStateDescriptor() { }
        /// <summary>
        /// The static readonly field is set once when Instancer is initialized.
        /// </summary>
        private static class Instancer { internal static readonly MaxOutputVoltageStateDescriptor _Instance = new MaxOutputVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Maximum output voltage"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, identical on every read.
            get { return "The value represents the actual maximum output voltage"; }
        }

    }
}
