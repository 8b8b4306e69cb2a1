namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks the processing line of an audio player: its view model is not shown as a signal processing line.
    /// </summary>
    public interface IAudioPlayerProcessing
    {
    }
}
