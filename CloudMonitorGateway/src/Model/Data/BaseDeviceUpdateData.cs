/*
 * Gives every device update a fixed DeviceInfoData and a NetworkData that starts empty and is
 * filled after construction.
 */
namespace CloudMonitorGateway.Model.Data
{
    public abstract class BaseDeviceUpdateData : BaseData
    {
        public DeviceInfoData Info { get; }

        public EntityData.NetworkData Network { get; } = new();

        protected BaseDeviceUpdateData(DeviceInfoData info)
        {
            Info = info;
        }
    }
}
