// Stand-in for Microsoft.Azure.Devices.Client.MethodRequest (Azure IoT SDK, not served): a direct
// method call from the hub, with its JSON payload.
using System.Text;

namespace Microsoft.Azure.Devices.Client
{
    public sealed class MethodRequest
    {
        public MethodRequest(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; }

        public byte[] Data { get; }

        public string DataAsJson => Data is null ? null : Encoding.UTF8.GetString(Data);
    }
}
