namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set the Polarity of a Device
    /// </summary>
    public class SetPolarity : BaseSetCommand<bool>
    {
        /// <summary>
        /// Constructor of SetPolarity
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Set the the device polarity</param>
        public SetPolarity(bool value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
