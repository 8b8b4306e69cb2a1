using DalroVio.Entities.Components.Base;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// Devices whose audio-network ports can run in several modes (switched, redundant, split...):
  /// the modes the device offers, keyed by the number it uses for them, the current one, and the
  /// call that switches mode. UseSplitRedundant tells that the device names its redundant mode
  /// "Split".
  /// </summary>
  public interface IProvidePortConfig
  {
    RemoteComponent<Dictionary<int, string>> AvailablePortConfigurations { get; }

    RemoteComponent<int> CurrentPortConfiguration { get; }

    bool UseSplitRedundant { get; }

    bool SetPortConfiguration(int portMode);
  }
}
