/*
 * Exposes a read-only boolean telling whether the device is in error.
 */
namespace DalroVio.Entities
{
    public interface IIsInErrorDevice
    {
        bool IsInError { get; }
    }
}
