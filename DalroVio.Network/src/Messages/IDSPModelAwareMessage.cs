using DalroVio.Entities;

namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the DSP the device runs.
    /// </summary>
    public interface IDSPModelAwareMessage
    {
        DspType DspModel { get; }
    }
}
