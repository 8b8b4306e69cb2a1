/*
 * Group contract with change notification, gain and an editable mute flag.
 */
using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Windows.Groups
{
    public interface IBasicGroup : IGroup, INotifyPropertyChanged, IProvideGain
    {        
        IEditableComponent<bool> Mute { get; }
    }
}
