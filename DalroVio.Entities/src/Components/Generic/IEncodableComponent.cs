using static DalroVio.Mathematics.ConversionHelper;

namespace DalroVio.Entities.Components.Generic
{
    /// <summary>
    /// Typed conversion functions between the stored (encoded) value and its decoded form.
    /// </summary>
    public interface IEncodableComponent<T> : IEncodableComponent, IComponent<T>
    {
        new ConversionFunction<T> DecodeValue { get; set; }

        new ConversionFunction<T> EncodeValue { get; set; }
    }
}
