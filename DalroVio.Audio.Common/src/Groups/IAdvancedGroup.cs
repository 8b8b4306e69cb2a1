using System.ComponentModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Groups {
    /// <summary>
    /// Group that adds delay, polarity and its own equalizer to gain and mute. Its name and worst
    /// member alarm are shown by the tools bound to it, which follow their changes.
    /// </summary>
    public interface IAdvancedGroup : IBasicGroup, IGroup, IProvideDelay, IProvidePolarity, ICanManagePolarity, INotifyPropertyChanged, IGlobalAlarmable {
        string Name { get; }
        IGroupEqualizer Equalizer { get; }
    }
}
