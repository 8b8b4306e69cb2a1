/*
 * Reports through a method whether the implementer can be reset.
 */
namespace DalroVio.Entities
{
    public interface ISupportReset
    {
        bool CanReset();
    }
}
