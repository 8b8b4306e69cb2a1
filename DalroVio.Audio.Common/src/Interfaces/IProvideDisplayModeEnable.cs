/*
 * Exposes display mode as an Enable component.
 */
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideDisplayModeEnable
    {
        Enable DisplayMode { get; }
    }
}
