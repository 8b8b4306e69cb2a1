/*
 * Gateway update sent with the shared "$ampupdate" tag. Its PowerRedundancyWarning is an int,
 * unlike the bool of that name in DeviceFaultsData.
 */
using Newtonsoft.Json;
using DalroVio;

namespace CloudMonitorGateway.Model.Data
{
    public class GatewayUpdateData(DeviceInfoData info, DeviceFaultsData faults) : BaseAmpUpdateData(info, faults)
    {
        public int PoE { get; set; }

        public int PowerRedundancyWarning { get; set; }

        public int UsbC { get; set; }
    }
}
