/*
 * Base of a chain of alarm checks. Each handler scans the whole entity dictionary and either
 * returns its alarm type or hands the same dictionary to the successor set through SetSuccessor.
 */
using System.Collections.Concurrent;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    public abstract class EntityAlarmHandler
    {
        protected EntityAlarmHandler Successor;

        public abstract AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request);

        public void SetSuccessor(EntityAlarmHandler successor)
        {
            Successor = successor;
        }
    }
}
