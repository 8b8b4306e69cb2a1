/*
 * Adds a read-only GPO count to alarm-detection and external-gain support.
 */
namespace DalroVio.Entities
{
    public interface ISupportGPO : ISupportAlarmDetection, ISupportExternalGain
    {
        int NumberOfGpo
        {
            get;
        }
    }
}
