namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Rack entity: holds rackable entities, each at its rack position.
    /// </summary>
    public interface IRack : IEntity, IEntityContainer
    {
        bool TryGetModel(string uniqueId, out IEntityModel model);
    }
}
