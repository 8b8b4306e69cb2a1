namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Read-only delay that the groups an object belongs to add on top of its own setting.
    /// </summary>
    public interface IProvideOverallDelay
    {
        double OverallGroupDelay { get; }
    }
}
