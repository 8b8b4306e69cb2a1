namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed remoteable component with an editable and a remote locking.
    /// </summary>
    public interface ILockableRemoteableComponent<TCode, T> :
        IProtectedComponent<TCode, T>,
        ILockableRemoteableComponent,
        IRemoteableComponent<T>
    {
    }
}
