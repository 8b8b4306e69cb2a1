namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed remoteable component: an editable value sent to the device and the remote value it
    /// reports.
    /// </summary>
    public interface IRemoteableComponent<T> :
        IRemoteComponent<T>,
        IEditableComponent<T>,
        IRemoteableComponent
    {
        void RequestSynchronize(T value);
    }
}
