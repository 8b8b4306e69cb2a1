/*
 * Wraps a value with a read-only flag; the value itself is excluded from hashing.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
    public class ReadOnlyValueJson<T>
    {
        [IgnoreInHash]
        public T Value { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
