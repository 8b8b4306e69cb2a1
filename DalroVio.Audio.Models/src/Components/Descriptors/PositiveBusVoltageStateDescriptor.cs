namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the amplifier model positive bus voltage
    /// </summary>
    public class PositiveBusVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PositiveBusVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Not sealed, but with only a private constructor no new instance can be made outside this
        /// type.
        /// </summary>
        private PositiveBusVoltageStateDescriptor() { }
        /// <summary>
        /// Created on the first read of Instance and exactly once, by the runtime.
        /// </summary>
        private static class Instancer { internal static readonly PositiveBusVoltageStateDescriptor _Instance = new PositiveBusVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Sign in parentheses; pairs with Bus voltage(-).
            get { return "Bus voltage(+)"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The positive bus voltage as read by the device"; }
        }
    }
}
