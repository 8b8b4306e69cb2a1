namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set Double Value Command
    /// </summary>
    public class SetDoubleValue : BaseSetCommand<double>
    {
        /// <summary>
        /// Constructor of SetDoubleValue
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set Double Value path Path</param>
        public SetDoubleValue(double value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
