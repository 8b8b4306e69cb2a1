/*
 * Contract for receivers signalled when a tracked event occurs.
 */
using DalroVio.DataMining.DataModels;

namespace DalroVio.DataMining.Interfaces
{
    public interface ITrackedEventHandler
    {
        void SignalTrackedEvent(EventData eventData);
    }
}
