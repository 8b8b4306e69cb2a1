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
        /// <param name="parameters">list</param>
        /// <param name="path">Set Mute path</param>
        public SetMute(bool value, string path,params object[] parameters) : base(value, path, parameters)
        {
        }
    }
}
