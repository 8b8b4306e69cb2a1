namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportAudioPlayer
    {
        int PlayerProcessingLineId { get; }
    }
}
