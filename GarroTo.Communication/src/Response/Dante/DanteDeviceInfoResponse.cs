using System.Linq;
using DalroVio.Wrapper.Audinate.Models;
using Newtonsoft.Json;

namespace GarroTo.Communication.Response.Dante
{
    /// <summary>
    /// Reply to <see cref="Command.Dante.GetDanteDeviceInfo"/>; no parameter when the device is unknown.
    /// </summary>
    public class DanteDeviceInfoResponse : BaseServiceCommand<DanteDeviceInfoResponse.DeviceInfo>
    {
        public const string CODE = "DI";

        public DanteDeviceInfoResponse() : base(CODE)
        {
        }

        public class DeviceInfo
        {
            [JsonProperty] public string Name { get; private set; }
            [JsonProperty] public string IpAddress { get; private set; }
            [JsonProperty] public uint Port { get; private set; }
            [JsonProperty] public bool IsReachable { get; private set; }
            [JsonProperty] public string ManufacturerId { get; private set; }

            /// <summary>
            /// Labels of the transmit channels.
            /// </summary>
            [JsonProperty] public string[] TxChannels { get; private set; }

            /// <summary>
            /// The receive channels with their present subscription.
            /// </summary>
            [JsonProperty] public DanteSubscription[] RxChannels { get; private set; }

            [JsonConstructor]
            private DeviceInfo()
            {
            }

            public DeviceInfo(DanteDevice device)
            {
                Name = device.Name;
                IpAddress = device.IpAddress?.ToString();
                Port = device.Port;
                IsReachable = device.IsReachable;
                ManufacturerId = device.ManufacturerId;
                TxChannels = device.TxChannels.Select(c => c.Label).ToArray();
                RxChannels = device.RxChannels.Select(c => new DanteSubscription((uint)c.Id, c.Subscription)).ToArray();
            }

            public override string ToString() => Name;
        }
    }
}
