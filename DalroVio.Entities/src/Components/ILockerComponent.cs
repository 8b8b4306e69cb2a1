using DalroVio.Protection;

namespace DalroVio.Entities.Components
{
    /// <summary>
    /// Component that holds a lock code: locked components refuse changes until unlocked with the
    /// valid code.
    /// </summary>
    public interface ILockerComponent : IComponent, ILocker
    {
        bool IsLocked { get; }
    }
}
