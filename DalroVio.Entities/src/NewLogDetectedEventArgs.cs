/*
 * Event data for a newly detected log, constructed from a collected alarm.
 */
using System;

namespace DalroVio.Entities
{
    public class NewLogDetectedEventArgs : System.EventArgs
    {
        public NewLogDetectedEventArgs(CollectedAlarm alarm) 
        {
        }
    }     
}
