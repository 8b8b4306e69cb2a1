/*
 * Extends a visible value with a flag that marks it as read-only.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
    public class ReadOnlyVisibleValueJson<T> : VisibleValueJson<T>
    {
        public bool IsReadOnly { get; set; }
    }
}
