/*
 * Returns Temperature when any linked, actively connected entity has a temperature component whose
 * remote state is strictly above 70. A reading of exactly 70 passes on. Otherwise it defers to the
 * successor or returns NoAlarm.
 */
using System.Collections.Concurrent;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    public class TemperatureAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (current.Value.Entity.IsLinked && current.Value.Entity.IsLinkActive
                    && current.Value.Temperature != null
                    && current.Value.Temperature.RemoteState > 70)
                    return AlarmType.Temperature;
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
