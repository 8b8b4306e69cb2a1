/*
 * Declares one channel of a source entity: its owning source, name, index, status and linked
 * amplifier ids, with methods for changing the status and links.
 */
using DalroVio.Entities.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace DalroVio.Entities.Interfaces
{
    public interface ISourceChannel : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        ISourceEntity RootEntity { get; }

        string Name { get; set; }

        int Index { get; }

        /// <summary>
        /// This has no setter; the interface changes it through UpdateStatus.
        /// </summary>
        SourceChannelStatus Status { get; }
        /// <summary>
        /// This has no setter; the interface changes the linked ids through UpdateLinkedAmplifiers.
        /// </summary>
        List<Guid> AssociatedAmplifiersId { get; }
       
        int AssociatedSignalSourceIndex { get; set; }

        bool Sharing { get; set; }

        void UpdateStatus(SourceChannelStatus newStatus);

        void UpdateLinkedAmplifiers(IList<Guid> newAmplifiers);
    }
}
