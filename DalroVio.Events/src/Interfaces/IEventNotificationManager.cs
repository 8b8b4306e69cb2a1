using DalroVio.Collections.Threading;
using DalroVio.Events.Models;

namespace DalroVio.Events.Interfaces
{
    /// <summary>
    /// Sends the raises and clears of the monitored event managers to the notification targets.
    /// </summary>
    public interface IEventNotificationManager
    {
        ThreadSafeObservableCollection<EventNotificationTarget> Targets { get; }

        void StartMonitoring(IEventManager manager);

        void StopMonitoring(IEventManager manager);

        void SetTargetsStorePath(string newPath);

        void SetUnsentEventsStorePath(string newPath);

        void SignalShutdown();
    }
}
