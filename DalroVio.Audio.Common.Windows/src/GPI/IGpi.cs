/*
 * Contract for a GPI block with a global index that can be assigned a physical entity and report
 * which one it holds.
 */
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.GPI
{
    public interface IGpi : IBlock, ISupportGlobalIndex
    {
        bool IsAssigned { get; }

        bool TryAssign(IPhysicalEntity control);
        IPhysicalEntity GetAssignedEntity();
    }
}
