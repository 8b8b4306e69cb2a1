namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// The application that owns the audio system of the session. The programs' hosts carry this
    /// contract; no caller asks it for a member.
    /// </summary>
    public interface IAudioSystem
    {
    }
}
