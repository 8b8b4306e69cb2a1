namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// Lista di DTO che tiene anche gli elementi rimossi, senza tipo.
    /// </summary>
    public interface IListDTO
    {
        System.Collections.IList Elements { get; }
        System.Collections.IList RemovedElements { get; }
        System.Collections.IEnumerable InternalElements { get; }
        System.Collections.IEnumerable InternalRemovedElements { get; }
    }
}
