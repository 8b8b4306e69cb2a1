/*
 * Exposes the current preset's name and number as remote components.
 */
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideCurrentPresetInfo
    {
        RemoteComponent<string> CurrentPresetName { get; }
        RemoteComponent<int> CurrentPresetNumber { get; }
    }
}
