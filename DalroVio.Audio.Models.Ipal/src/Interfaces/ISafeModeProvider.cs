using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Ipal.Interfaces
{
    /// <summary>
    /// A block that holds the safe-mode switch of its channel; the speaker and pressure-control
    /// editors of its children read it.
    /// </summary>
    public interface ISafeModeProvider
    {
        RemoteableComponent.WithCommand<bool> SafeMode { get; }
    }
}
