using System.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Groups;

/// <summary>
/// A group member that reports its alarm: the worst severity and a text describing it. Changes are
/// told through PropertyChanged under the property names, which BaseGroupEntity sums up.
/// </summary>
public interface IProvideAlarm : INotifyPropertyChanged
{
    AlarmSeverity AlarmLevel { get; }

    string AlarmDescription { get; }
}
