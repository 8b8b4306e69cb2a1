/*
 * Declares a named entity that bundles the common interfaces for unique id, reset, components,
 * status, view models and event sources, and exposes the speakerables it holds.
 */
using DalroVio.Entities;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Windows.Speakers
{
    public interface ISpeakerableEntity :
        IEntity,
        INotifyPropertyChanged,
        IProvideUniqueId,
        ISupportReset,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType
    {
        /// <summary>
        /// The entity's name (one member for IEntity.Name and IProvideName.Name).
        /// </summary>
        new string Name { get; set; }

        /// <summary>
        /// The same name and element type as ISpeakerableContainer.Speakerables.
        /// </summary>
        IEnumerable<ISpeakerable> Speakerables { get; }
    }
}
