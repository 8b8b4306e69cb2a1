namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a device model whose limiters have a hold time: the limiter blocks of its entities
    /// then use their Hold component.
    /// </summary>
    public interface ISupportLimitersHold
    {
    }
}
