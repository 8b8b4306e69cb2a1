/*
 * Exposes a root entity, with a covariant generic variant that narrows its type through new.
 */
namespace DalroVio.Entities
{
    public interface IHaveRootEntity
    {
        IEntity RootEntity { get; }
    }

    public interface IHaveRootEntity<out T> : IHaveRootEntity where T : IEntity
    {
        new T RootEntity { get; }
    }
}
