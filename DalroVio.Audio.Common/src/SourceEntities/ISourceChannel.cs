namespace DalroVio.Audio.Common.SourceEntities
{
    using System;
    using System.Collections.ObjectModel;
    using DalroVio.Entities;

    /// <summary>
    /// Represents a source channel
    /// </summary>
    public interface ISourceChannel : IBlock, IHaveRootEntity<ISourceEntity>
    {
        /// <summary>
        /// Gets the associated amplifiers
        /// </summary>
        ObservableCollection<Guid> AssociatedAmplifiersId { get; }

        /// <summary>
        /// Gets the index of the hardware source input
        /// </summary>
        int AssociatedSignalSourceIndex { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether this channel can share its resource with the allowed channel types
        /// </summary>
        bool Sharing { get; set; }

        /// <summary>
        /// Gets DANTE transmitter name
        /// </summary>
        string DanteTransmitterName { get; set; }

        /// <summary>
        /// Gets dante flow name. An arbitrary string representation of the dante channel associated with the source
        /// </summary>
        string DanteChannelName { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can share
        /// </summary>
        /// <returns></returns>
        bool CanShare();

        /// <summary>
        /// Method that updates the linked amplifiers
        /// </summary>
        /// <param name="newAmplifiers">The new amplifiers</param>
        void UpdateLinkedAmplifiers(System.Collections.Generic.IList<Guid> newAmplifiers);

        /// <summary>
        /// Method that update the shared channel name
        /// </summary>
        void UpdateSharedChannelName();
    }
}
