namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed remote component: RemoteState is the last value reported by the device.
    /// </summary>
    public interface IRemoteComponent<T> : IComponent<T>, IRemoteComponent
    {
        new T RemoteState { get; set; }

        new T RawRemoteState { get; }

        /// <summary>
        /// Returns true when the remote state changed.
        /// </summary>
        bool UpdateRemoteState(T value);
    }
}
