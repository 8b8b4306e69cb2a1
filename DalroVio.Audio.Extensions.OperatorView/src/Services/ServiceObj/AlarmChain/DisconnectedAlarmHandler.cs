/*
 * First link in the alarm chain that looks at connections. It returns DisconnectOrAlarm as soon as
 * any entity is linked but its link is not active. Otherwise it defers to the successor, or
 * returns NoAlarm when none is set.
 */
using System.Collections.Concurrent;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    public class DisconnectedAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (current.Value.Entity.IsLinked && !current.Value.Entity.IsLinkActive)
                    return AlarmType.DisconnectOrAlarm;
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
