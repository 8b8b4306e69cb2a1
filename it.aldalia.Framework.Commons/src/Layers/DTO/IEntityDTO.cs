namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// DTO di un'entità: stato di modifica e identificativo senza tipo.
    /// </summary>
    public interface IEntityDTO
    {
        bool Modified { get; set; }
        object IdAsObject { get; set; }
    }
}
