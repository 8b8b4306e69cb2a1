using System;
using System.Collections.Concurrent;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain
{
    /// <summary>
    /// Reports an online, switchable entity that is remotely off: its standby status true, or its
    /// on/off state false.
    /// </summary>
    public class RemoteOffAlarmHandler : EntityAlarmHandler
    {
        public override AlarmType HandleRequest(ConcurrentDictionary<System.Guid, RemotableEntityDecorator> request)
        {
            foreach (var current in request)
            {
                if (current.Value.Entity.IsLinked && current.Value.Entity.IsLinkActive && current.Value.CanOnOff)
                {
                    // The standby status reads true when off, an on/off component false. A null
                    // component is not counted as off here.
                    if (current.Value.OnOff?.RemoteState == (current.Value.Entity is ISupportStandby))
                        return AlarmType.RemoteOff;
                }
            }
            if (Successor == null)
                return AlarmType.NoAlarm;
            return Successor.HandleRequest(request);
        }
    }
}
