namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Read-only gain that the groups an object belongs to add on top of its own setting.
    /// </summary>
    public interface IProvideOverallGain
    {
        double OverallGroupGain { get; }
    }
}
