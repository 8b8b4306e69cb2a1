/*
 * Returns DisconnectOrAlarm when any entity that is linked and actively connected has a
 * GlobalAlarm other than None. The result type matches the disconnection check, so callers cannot
 * tell the two apart. Otherwise it defers to the successor or returns NoAlarm.
 */
using System.Collections.Concurrent;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    public class GlobalAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (current.Value.Entity.IsLinked && current.Value.Entity.IsLinkActive
                    && current.Value.Entity.GlobalAlarm != AlarmSeverity.None)
                    return AlarmType.DisconnectOrAlarm;
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
