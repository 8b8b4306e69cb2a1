namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// Marks a condition token whose every evaluation is signalled, even when its state is
    /// unchanged.
    /// </summary>
    public interface IOneShotCondition
    {
    }
}
