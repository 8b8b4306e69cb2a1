using DalroVio.Collections.Threading;
using DalroVio.Entities;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.SourceEntities
{
    /// <summary>
    /// A channel whose root entity is the ISourceEntity it belongs to.
    /// </summary>
    public interface ISourceChannel : IBlock, IHaveRootEntity<ISourceEntity>
    {
        /// <summary>
        /// All the amplifier to which this ISourceChannel is linked to.
        /// </summary>
        ThreadSafeObservableCollection<Guid> AssociatedAmplifiersId { get; }

        /// <summary>
        /// The index inside the Sdk.Instance.Audio.SourceEntities array of the ISourceEntity to which this ISourceChannel is associated to. 
        /// </summary>
        int AssociatedSignalSourceIndex { get; set; }

        /// <summary>
        /// To which Dante transmitter this ISourceChannel is linked to.
        /// </summary>
        string DanteTransmitterName { get; set; }

        /// <summary>
        /// To which Dante transmitter channel this ISourceChannel is linked to.
        /// </summary>
        string DanteChannelName { get; set; }


        /// <summary>
        /// Receives the amplifier ids this channel is to be linked to, which relate to
        /// AssociatedAmplifiersId.
        /// </summary>
        void UpdateLinkedAmplifiers(IList<Guid> newAmplifiers);
    }
}
