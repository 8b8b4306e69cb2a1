/*
 * Lists the active and backup signal-source wrappers. It also looks up a signal source by input
 * index and physical description, returning success and giving the source through an out
 * parameter.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideActiveSourcesStatus
    {
        IEnumerable<Audio.Common.Wrappers.SignalSourceWrapper> BackupSources { get; }
        IEnumerable<Audio.Common.Wrappers.SignalSourceWrapper> ActiveSources { get; }

        bool TryGetSignalSource(int inputIndex, string physicalDescription, out ISignalSource source);
    }
}
