namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Read-only mute that the groups an object belongs to add on top of its own setting.
    /// </summary>
    public interface IProvideOverallMute
    {
        bool OverallGroupMute { get; }
    }
}
