/*
 * Returns Virtual as soon as any entity in the dictionary is not linked, whatever its other state.
 * Otherwise it defers to the successor or returns NoAlarm.
 */
using System.Collections.Concurrent;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    public class VirtualAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (!current.Value.Entity.IsLinked)
                    return AlarmType.Virtual;
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
