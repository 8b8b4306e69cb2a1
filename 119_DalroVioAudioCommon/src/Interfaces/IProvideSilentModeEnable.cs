using DalroVio.Audio.Common.Components;
using DalroVio.Graphics.Interfaces;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Enable control for silent mode.
    /// </summary>
    public interface IProvideSilentModeEnable
    {
        Enable SilentMode { get; }
    }
}
