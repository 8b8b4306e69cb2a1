namespace DalroVio.Entities
{
    /// <summary>
    /// Gives access to the entity system currently in use, typed as the program's own system.
    /// </summary>
    public interface IEntitySystemProvider<out T> : IEntitySystemProvider where T : BaseEntitySystem
    {
        new T EntitySystem { get; }
    }
}
