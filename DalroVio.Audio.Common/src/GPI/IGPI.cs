namespace DalroVio.Audio.Common.GPI
{
    using System;

    using PhysicalEntities;
    using DalroVio.Entities;

    /// <summary>
    /// Represents a GPI
    /// </summary>    
    public interface IGpi : IBlock
    {
        /// <summary>
        /// Gets the assigned status
        /// </summary>
        Boolean IsAssigned { get; }

        /// <summary>
        /// Get the Physical Entity assigned
        /// </summary>
        /// <returns>The associated Physical Entity. Null if none</returns>
        IPhysicalEntity GetAssignedEntity();

        /// <summary>
        /// Try assign a Physical Entity.
        /// </summary>
        /// <param name="control">The physical entity to assign</param>
        /// <returns>TRUE if the operation is successfull, otherwise FALSE</returns>
        bool TryAssign(IPhysicalEntity control);
    }
}
