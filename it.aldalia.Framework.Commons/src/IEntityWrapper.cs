namespace it.aldalia.Framework.Commons
{
    /// <summary>
    /// Oggetto che avvolge un'entità: espone l'entità avvolta senza tipo.
    /// </summary>
    public interface IEntityWrapper
    {
        object WrappedEntity { get; set; }
    }
}
