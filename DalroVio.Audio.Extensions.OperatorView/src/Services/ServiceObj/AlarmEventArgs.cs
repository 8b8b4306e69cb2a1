/*
 * Event arguments carrying the alarm type as a settable property.
 */
using System;

namespace DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj
{
    public class AlarmEventArgs : EventArgs
    {
        public AlarmType AlarmType { get; set; }
    }
}
