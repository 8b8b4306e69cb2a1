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
        /// <param name="oo">list</param>
        /// <param name="path"> Set to Enable or Disable path</param>
        public SetEnable(bool value, string path, params object[] oo) : base(value, path, oo)
        {
        }
    }
}
