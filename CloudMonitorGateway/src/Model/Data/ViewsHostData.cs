/*
 * Adds nothing to its base; it serializes with the shared "$ampupdate" type tag.
 */
using Newtonsoft.Json;

namespace CloudMonitorGateway.Model.Data
{
    public class ViewsHostData(DeviceInfoData info, DeviceFaultsData faults) : BaseAmpUpdateData(info, faults)
    {
    }
}
