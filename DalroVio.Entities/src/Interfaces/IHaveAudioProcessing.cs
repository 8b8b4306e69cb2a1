namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Marker on an entity that carries audio processing.
    /// </summary>
    public interface IHaveAudioProcessing
    {
    }
}
