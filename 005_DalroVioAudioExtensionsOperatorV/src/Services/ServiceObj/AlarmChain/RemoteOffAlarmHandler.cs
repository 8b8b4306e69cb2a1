using System;
using System.Collections.Concurrent;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    /// <summary>
    /// Reports an online, switchable entity whose on/off state is remotely true.
    /// </summary>
    public class RemoteOffAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (current.Value.Entity.IsLinked && current.Value.Entity.IsLinkActive && current.Value.CanOnOff)
                {
                    // A null component, or a false state, is not counted as off here.
                    if (current.Value.OnOff?.RemoteState == true)
                        return AlarmType.RemoteOff;
                }
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
