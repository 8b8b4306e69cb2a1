/*
 * Gives a component two swappable conversion functions of the ConversionHelper delegate type, one
 * to decode and one to encode object values.
 */
namespace DalroVio.Entities.Components
{
    public interface IEncodableComponent : IComponent
    {
        Mathematics.ConversionHelper.ConversionFunction<object> DecodeValue
        {
            get;
            set;
        }

        Mathematics.ConversionHelper.ConversionFunction<object> EncodeValue
        {
            get;
            set;
        }
    }
}
