namespace it.aldalia.Framework.Commons.Layers.DTO
{
    /// <summary>
    /// DTO che avvolge un altro DTO (DTOs) e ne espone l'identificativo di tipo TId.
    /// </summary>
    public interface IEntityDTO<DTOs, TId> : IEntityDTO<TId>, IEntityWrapper<DTOs>
    {
    }
}
