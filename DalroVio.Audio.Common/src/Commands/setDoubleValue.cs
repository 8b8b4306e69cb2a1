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
        /// <param name="oo">list</param>
        /// <param name="path"> Set Double Value path Path</param>
        public SetDoubleValue(double value, string path, params object[] oo) : base(value, path, oo)
        {
        }
    }
}
