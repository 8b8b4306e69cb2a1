/*
 * Exposes a read-only Hiz impedance threshold as a double.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideImpedenceHizThreshold
    {
        double ImpedanceHizThreshold { get; }
    }
}
