using DalroVio.Entities.Interfaces;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Zones;

/// <summary>
/// Defines an object which has a gain property and can "go out of flows".
/// </summary>
public interface ICanGoOutOfFlows : IZoneable, IProvideOverallMute, IProvideOverallGain, INotifyPropertyChanged
{
    /// <summary>
    /// Determines whether the owner should notify out of flows.
    /// </summary>
    /// <returns>bool.</returns>
    bool ShouldNotifyOutOfFlows();
}
