namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Model standing for another one (a custom model): OriginalModelId is the unique id of the original model.
    /// </summary>
    public interface IProvideOriginalModelId
    {
        string OriginalModelId { get; }
    }
}
