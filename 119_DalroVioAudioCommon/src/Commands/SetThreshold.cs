namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Threshold Set Command
    /// </summary>
    public class SetThreshold : BaseSetCommand<double>
    {
        /// <summary>
        /// Constractor of SetThreshold
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="path">Threshold Path</param>
        public SetThreshold(double value, string path) : base(value, path) 
        {
        }
    }
}
