namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Model derived from another model (a custom model): BaseModelId is the unique id of the model
    /// it is based on.
    /// </summary>
    public interface IProvideBaseModelId
    {
        string BaseModelId { get; }
    }
}
