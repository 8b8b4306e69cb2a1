/*
 * Exposes the ILockerComponent attached to a component, read-only.
 */
namespace DalroVio.Entities.Components
{
    public interface IProtectedComponent : IComponent
    {
        ILockerComponent Locker
        {
            get;
        }
    }
}
