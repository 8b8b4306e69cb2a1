namespace DalroVio.Entities
{
    /// <summary>
    /// Marker on an entity that drives speakers of its own.
    /// </summary>
    public interface IHaveSpeaker
    {
    }
}
