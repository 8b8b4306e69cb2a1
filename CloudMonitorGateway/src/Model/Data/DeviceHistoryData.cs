/*
 * Carries recorded fault entries for one device under the "$recoveredFaults" tag, with a settable
 * DataLoss flag.
 */
using System.Collections.Generic;


namespace CloudMonitorGateway.Model.Data
{
    public class DeviceHistoryData(DeviceInfoData info, List<DeviceHistoryElementData> data) : BaseDeviceUpdateData(info)
    {
        public override string DataType => "$recoveredFaults";

        /// <summary>
        /// Holds the list instance passed to the constructor, not a copy.
        /// </summary>
        public List<DeviceHistoryElementData> Data { get; } = data;

        public bool DataLoss { get; set; }
    }
}
