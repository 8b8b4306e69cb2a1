/*
 * Exposes eco mode as an Enable, plus whether it can be changed.
 */
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideEcoMode
    {
        bool CanChangeEcoMode { get; }
        Enable EcoMode { get; }
    }
}
