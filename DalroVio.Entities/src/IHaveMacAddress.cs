/*
 * Exposes a read-only MAC address held as a string.
 */
namespace DalroVio.Entities
{
    public interface IHaveMacAddress
    {
        string MacAddress { get; }
    }
}
