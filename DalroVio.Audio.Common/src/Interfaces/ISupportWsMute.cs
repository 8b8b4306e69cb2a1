namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a channel or block whose mute the web-socket clients can drive.
    /// </summary>
    public interface ISupportWsMute : IProvideOutputMute
    {
    }
}
