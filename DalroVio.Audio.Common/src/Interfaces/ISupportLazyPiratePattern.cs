namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks an entity that reports a lost link back (lazy pirate request/reply pattern).
    /// </summary>
    public interface ISupportLazyPiratePattern
    {
    }
}
