/*
 * Declares a single parameterless request to fire locking that returns nothing.
 */
namespace DalroVio.Entities.Components;

public interface IFireableLockingComponent
{
    void RequestFireLocking();
}
