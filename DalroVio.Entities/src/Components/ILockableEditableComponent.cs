/*
 * Combines an editable component that has a locker with a settable LockingType for its editable
 * side.
 */
namespace DalroVio.Entities.Components;

public interface ILockableEditableComponent : IEditableComponent, IProtectedComponent
{
    LockingType EditableLocking { get; set; }
}
