/*
 * Describes a device's identity and status. UniqueId, Serial and ModelId are fixed by the primary
 * constructor; every other property is set afterwards.
 */
namespace CloudMonitorGateway.Model.Data
{
    public class DeviceInfoData(string uniqueId, string serial, string modelId)
    {
        public bool AllOutputsMuted { get; set; }

        public string EasySwapId { get; set; }

        public string FirmwareVersion { get; set; }

        public string ModelId { get; } = modelId;

        public string Name { get; set; }

        public int PoEType { get; set; }

        public string ProjectId { get; set; }

        public string Serial { get; } = serial;

        public bool Standby { get; set; }

        public long TimeStamp { get; set; }

        /// <summary>
        /// Stored exactly as passed in; nothing here derives it from Serial or ModelId.
        /// </summary>
        public string UniqueId { get; } = uniqueId;
    }
}
