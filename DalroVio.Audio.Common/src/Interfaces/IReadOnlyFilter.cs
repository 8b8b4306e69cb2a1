/*
 * Marks a filter as read-only while exposing the filter it references.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IReadOnlyFilter : IFilter
    {
        IFilter ReferenceFilter { get; }
    }
}
