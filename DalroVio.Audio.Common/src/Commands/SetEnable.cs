namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to Enable/Disable something
    /// </summary>
    public class SetEnable : BaseSetCommand<bool>
    {
        /// <summary>
        /// Constructor of SetEnable
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path"> Set to Enable or Disable path</param>
        public SetEnable(bool value, string path, params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
