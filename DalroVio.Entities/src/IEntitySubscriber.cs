/*
 * Receives the entity concerned in separate callbacks for removal and addition.
 */
namespace DalroVio.Entities
{
    public interface IEntitySubscriber
    {
        void OnEntityRemoved( IEntity entity );
        void OnEntityAdded( IEntity entity );
    }
}
