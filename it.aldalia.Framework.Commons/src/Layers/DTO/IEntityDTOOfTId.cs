namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// DTO di un'entità con identificativo di tipo TId.
    /// </summary>
    public interface IEntityDTO<TId> : IEntityDTO
    {
        TId Id { get; set; }
    }
}
