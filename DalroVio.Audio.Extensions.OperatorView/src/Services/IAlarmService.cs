using System;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;

namespace DalroVio.Audio.Extensions.OperatorView.Services
{
    /// <summary>
    /// Overall alarm state of the audio system, raised to the LED tools on each change.
    /// </summary>
    public interface IAlarmService
    {
        AlarmType LastAlarmType { get; }

        event EventHandler<AlarmEventArgs> OnAlarmChange;
    }
}
