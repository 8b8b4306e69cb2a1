/*
 * Supplies the shared descriptor for the negative auxiliary voltage reading; like the other
 * voltage descriptors it takes its behavior from VoltageStateDescriptor and only sets its name and
 * description.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the negative auxiliary voltage
    /// </summary>
    public sealed class NegativeAuxiliaryVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static NegativeAuxiliaryVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so nothing outside this class can construct one.
        /// </summary>
        private NegativeAuxiliaryVoltageStateDescriptor() { }
        /// <summary>
        /// Set once by the runtime, so Instance is always the same object.
        /// </summary>
        private static class Instancer { internal static readonly NegativeAuxiliaryVoltageStateDescriptor _Instance = new NegativeAuxiliaryVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Aux voltage(-)"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The negative auxiliary voltage as read by the device"; }
        }
    }
}
