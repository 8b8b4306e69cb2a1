namespace it.aldalia.Framework.Commons
{
    /// <summary>
    /// Oggetto che avvolge un'entità di tipo T.
    /// </summary>
    public interface IEntityWrapper<T> : IEntityWrapper
    {
        new T WrappedEntity { get; set; }
    }
}
