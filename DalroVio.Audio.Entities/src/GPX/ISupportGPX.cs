/*
 * Bundles GPI, GPO, alarm-detection and external-gain support into one contract and adds a GPX
 * count.
 */
using DalroVio.Audio.Entities.GPI;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.GPX
{
    public interface ISupportGPX : ISupportGpi, ISupportGPO, ISupportAlarmDetection, ISupportExternalGain
    {       
        int NumberOfGpx { get; }
    }

}
