namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set Mute Command
    /// </summary>
    public class SetMute : BaseSetCommand<bool>
    {
        /// <summary>
        /// Constructor of SetMute
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="oo">list</param>
        /// <param name="path">Set Mute path</param>
        public SetMute(bool value, string path,params object[] oo) : base(value, path, oo)
        {
        }
    }
}
