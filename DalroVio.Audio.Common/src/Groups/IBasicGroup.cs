/*
 * Group that combines grouping with gain and property change notification and adds an editable
 * mute flag.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Groups {
    public interface IBasicGroup : IGroup, IProvideGain, INotifyPropertyChanged {
        IEditableComponent<bool> Mute { get; }
    }
}
