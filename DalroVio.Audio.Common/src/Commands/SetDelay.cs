namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set Delay of the Dpp Level
    /// </summary>
    public class SetDelay : BaseSetCommand<double>
    {
        /// <summary>
        /// Constructor of SetDelay
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Set Delay of the Dpp Level Path</param>
        public SetDelay(double value, string path, params object[] parameters) : base(value, path, parameters)
        {
            
        }
    }
}
