using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using System.ComponentModel;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Base interface for signal sources management
    /// </summary>
    public interface ISourceEntity :
        IEntity,
        IProvideUniqueId,
        ISupportReset,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Return channel quantity of a source
        /// </summary>
        EditableComponent<double> ChannelQuantity { get; set; }

        /// <summary>
        /// Sets a visibility of source channel to audio source UI. Visibility changes does not affect work of SDK
        /// </summary>
        EditableComponent<SourceChannelsTypeEnum> SourceChannelsType { get; set; }

        /// <summary>
        /// Gets source type
        /// </summary>
        EditableComponent<SourceType> SourceType { get; set; }

        /// <summary>
        /// Gets source Format
        /// </summary>
        EditableComponent<SourceFormat> SourceFormat { get; set; }
        
        /// <summary>
        /// Gets a collection of channels of this source
        /// </summary>
        IReadOnlyObservableCollection<ISourceChannel> Channels { get; }

        /// <summary>
        /// This Status redeclares the one from IStatusAware with the channel status enum, so code
        /// holding an ISourceEntity reference gets Unknown, Online or Offline. Code holding only an
        /// IStatusAware reference reaches the base member instead, so both must return the same
        /// state. The status of each channel is reported separately through its own Status.
        /// </summary>
        SourceChannelStatus Status { get; }

        /// <summary>
        /// The source's name; redeclared so IEntity.Name and IProvideName.Name read as one member.
        /// </summary>
        new string Name { get; set; }
    }
}
