using it.aldalia.Framework.Commons;

namespace it.aldalia.Framework.Client.Layers.DCO
{
    /// <summary>
    /// A DCO wrapping a DTO of type TDto.
    /// </summary>
    public interface IDco<TDto> : IDco, IEntityWrapper<TDto>
    {
    }
}
