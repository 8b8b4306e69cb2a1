/*
 * Contract exposing an unsigned physical entity identifier.
 */
namespace DalroVio.Audio.Common.Windows.PhysicalEntities
{
    public interface IProvidePhysicalEntityId
    {
        uint PhysicalEntityId { get; }
    }
}
