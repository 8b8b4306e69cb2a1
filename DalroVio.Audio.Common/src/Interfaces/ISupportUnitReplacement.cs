using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Describes a remote unit that can be replaced by another unit. Parameters that cannot be
    /// synchronized are read from the old unit as a dictionary and restored on the new one.
    /// </summary>
    public interface ISupportUnitReplacement : IRemoteableEntity, IProvideUniqueId, IComponentContainer, ICommandProducer, IProvideCommunicationAddress, IProvideFirmwareVersions
    {
        /// <summary>
        /// Gets a dictionary containing the fields data representing non synchronizable parameters
        /// in order to support the replacement.
        /// </summary>
        /// <returns></returns>
        Dictionary<string, object> GetNonSynchronizableReplacementParams();

        /// <summary>
        /// Sets non synchronizable fields in order to replicate old unit behaviour.
        /// </summary>
        /// <param name="replacementData">Data to set.</param>
        /// <returns>True if all the valid parameters has been successfully restored; false otherwise.</returns>
        bool RestoreNonSynchronizableReplacementParams(Dictionary<string, object> replacementData);
    }
}
