/*
 * Linkable, terminating matrix signal input that exposes its Gain and Mute components.
 */
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IMatrixSignalInput : ISignalInput, ISignalLinkable, ISignalTermination
    {
        Gain Gain { get; }
        Mute Mute { get; }
    }
}
