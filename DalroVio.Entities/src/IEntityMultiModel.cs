/*
 * Creates an entity from an optional id plus optional ids for its sub-entities.
 */
namespace DalroVio.Entities
{
    public interface IEntityMultiModel
    {
        IEntity CreateEntity(System.Guid? id, params System.Guid?[] subEntitiesIds);
    }
}
