namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Read-only polarity that the groups an object belongs to add on top of its own setting.
    /// </summary>
    public interface IProvideOverallPolarity
    {
        bool OverallGroupPolarity { get; }
    }
}
