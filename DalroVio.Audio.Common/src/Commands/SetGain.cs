namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set Gain Of Device
    /// </summary>
    public class SetGain : BaseSetCommand<double>
    {
        /// <summary>
        /// Constructor of SetGain
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set the Gain path </param>
        public SetGain(double value, string path, params object[] parameters) : base(value, path, parameters)
        {
            
        }
    }
}
