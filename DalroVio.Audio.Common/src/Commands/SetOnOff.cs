namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set the DSP On/Off
    /// </summary>
    public class SetOnOff : BaseSetCommand<bool>
    {
        /// <summary>
        /// Constructor of SetOnOff
        /// </summary>
        /// <param name="setOn">setOn or setOff?</param>
        /// <param name="parameters">list</param>
        public SetOnOff(bool setOn, params object[] parameters):this(setOn, "", parameters)
        {
        }

        /// <summary>
        /// Constructor of SetOnOff
        /// </summary>
        /// <param name="setOn">setOn or setOff?</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Set DSP path</param>
        public SetOnOff(bool setOn, string path, params object[] parameters) : base(setOn, path, parameters)
        {
        }

        /// <summary>
        /// Get the Device on/off state
        /// </summary>
        public bool SetOn
        {
            // This reads the value given to the constructor. The one-argument constructor passes
            // an empty path, so the base CommandId is used.
            get { return Value; }
        }
    }
}
