/*
 * Groups GPI contracts: a device reports its GPI count, a provider enumerates its GPIs, and each
 * GPI is a globally indexed block assignable to one physical entity.
 */
using System.Collections.Generic;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.GPI
{
    public interface ISupportGpi
    { 
        
        int NumberOfGpi { get; }
    }

    public interface IGpi : IBlock, ISupportGlobalIndex
    {
        bool IsAssigned { get; }

        /// <summary>
        /// Returns whether the assignment succeeded, which the caller checks instead of relying on
        /// an exception.
        /// </summary>
        bool TryAssign(IPhysicalEntity control);
        IPhysicalEntity GetAssignedEntity();
    }

    public interface IProvideGPI
    {
        IEnumerable<IGpi> Gpis { get; }
    }
}
