namespace DalroVio.Entities
{
    /// <summary>
    /// Marks an entity model whose entities' status trees are written with the version-agnostic type names that the newer
    /// program generation reads (the older project files' entity statuses, <c>Serializer&lt;T&gt;.SaveBinary(obj, stream, true)</c>).
    /// </summary>
    public interface INeedNewGenTypeConversion
    {
    }
}
