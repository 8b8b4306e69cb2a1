namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the amplifier model negative bus voltage
    /// </summary>
    public class NegativeBusVoltageStateDescriptor : DalroVio.Audio.Components.Descriptors.VoltageStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static NegativeBusVoltageStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// The class is not sealed, but with only a private constructor no outside type can derive
        /// from it or build another instance.
        /// </summary>
        private NegativeBusVoltageStateDescriptor() { }
        /// <summary>
        /// Lazy once-only creation: the field is set when the nested class is first used, through
        /// Instance.
        /// </summary>
        private static class Instancer { internal static readonly NegativeBusVoltageStateDescriptor _Instance = new NegativeBusVoltageStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Short display name with the sign in parentheses; it pairs with Bus voltage(+).
            get { return "Bus voltage(-)"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The negative bus voltage as read by the device"; }
        }
    }
}
