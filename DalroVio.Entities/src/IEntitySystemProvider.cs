namespace DalroVio.Entities
{
    /// <summary>
    /// Gives access to the entity system currently in use.
    /// </summary>
    public interface IEntitySystemProvider
    {
        BaseEntitySystem EntitySystem { get; }
    }
}
