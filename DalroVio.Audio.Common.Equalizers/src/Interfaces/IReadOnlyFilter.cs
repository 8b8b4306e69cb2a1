namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A filter that mirrors another filter.
    /// </summary>
    public interface IReadOnlyFilter : IFilter
    {
        IFilter ReferenceFilter { get; }
    }
}
