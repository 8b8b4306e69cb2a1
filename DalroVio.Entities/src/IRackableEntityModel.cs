/*
 * Adds a read-only rackable flag to an entity model that has a unique id.
 */
namespace DalroVio.Entities
{
    public interface IRackableEntityModel : IEntityModel, IProvideUniqueId
    {
        bool IsRackable { get; }
    }
}
