namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Kind of audio source.
    /// </summary>
    public enum SourceType
    {
        Generic,
        Mic,
        Cd,
        Tape,
        Radio,
        Plug,
        Mixingconsole,
        Cloudmusic,
        DigitalAudio,
        PriorityInput,
        // A source kind the workspace cannot configure (value not given by the sources).
        Unsupported
    }
}
