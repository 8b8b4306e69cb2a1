/*
 * Contract for a physical entity with an id, a settable assigned GPI, and a Reset call.
 */
using DalroVio.Audio.Common.Windows.GPI;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.PhysicalEntities
{
    public interface IPhysicalEntity : IEntity, IProvidePhysicalEntityId
    {
        IGpi AssignedGpi { get; set; }

        void Reset();
    }
}
