namespace DalroVio.Audio.Models.Ipal.Interfaces
{
    /// <summary>
    /// A block that takes over the parameters of one update read from the device. Returns false
    /// when the data could not be applied.
    /// </summary>
    public interface IHandleUpdateOperation<T>
    {
        bool HandleUpdateOperation(T data);
    }
}
