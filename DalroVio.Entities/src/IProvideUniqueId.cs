/*
 * Exposes a read-only unique identifier as a string.
 */
namespace DalroVio.Entities
{
    public interface IProvideUniqueId
    {
        string UniqueId { get; }
    }
}
