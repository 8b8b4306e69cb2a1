/*
 * Callbacks for when monitoring starts and when it stops.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IMonitoringAware
    {
        void OnMonitoringStarted();
        void OnMonitoringStopped();     
    }
}
