/*
 * One timestamped history entry: Date is fixed at construction, and Faults starts as an empty map
 * from name to value that is filled afterwards.
 */
using System.Collections.Generic;

namespace CloudMonitorGateway.Model.Data
{
    public class DeviceHistoryElementData
    {
        public long Date { get; }

        public Dictionary<string, object> Faults { get; }

        public DeviceHistoryElementData(long date)
        {
            Date = date;
            Faults = new Dictionary<string, object>();
        }
    }
}
