/*
 * Provides the shared descriptor for the positive auxiliary voltage, mirroring the negative one on
 * VoltageStateDescriptor; the class is not sealed, but its private constructor keeps code outside
 * it from creating or deriving from it.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the positive auxiliary voltage
    /// </summary>
    public class PositiveAuxiliaryVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PositiveAuxiliaryVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instancer makes the only instance.
        /// </summary>
        private PositiveAuxiliaryVoltageStateDescriptor() { }
        /// <summary>
        /// The runtime runs this once for all callers.
        /// </summary>
        private static class Instancer { internal static readonly PositiveAuxiliaryVoltageStateDescriptor _Instance = new PositiveAuxiliaryVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Aux voltage(+)"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text.
            get { return "The positive auxiliary voltage as read by the device"; }
        }
    }
}
