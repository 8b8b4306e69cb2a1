/*
 * Describes one channel that has an ISourceEntity as its root. It holds Dante naming, a signal
 * source index and a thread-safe observable collection of linked amplifier IDs.
 */
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.SourceEntities;

public interface ISourceChannel : IBlock, IHaveRootEntity<ISourceEntity>
{
    ThreadSafeObservableCollection<Guid> AssociatedAmplifiersId { get; }

    int AssociatedSignalSourceIndex { get; set; }

    string DanteTransmitterName { get; set; }

    string DanteChannelName { get; set; }

    void UpdateLinkedAmplifiers(IList<Guid> newAmplifiers);
}
