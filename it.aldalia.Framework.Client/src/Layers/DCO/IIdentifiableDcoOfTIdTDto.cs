namespace it.aldalia.Framework.Client.Layers.DCO
{
    /// <summary>
    /// An identifiable DCO with a TId identifier wrapping a DTO of type TDto.
    /// </summary>
    public interface IIdentifiableDco<TId, TDto> : IIdentifiableDco<TId>, IDco<TDto>
    {
    }
}
