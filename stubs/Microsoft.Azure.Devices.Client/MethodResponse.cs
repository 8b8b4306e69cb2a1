// Stand-in for Microsoft.Azure.Devices.Client.MethodResponse (Azure IoT SDK, not served): the result
// payload and status of a direct method.
using System.Text;

namespace Microsoft.Azure.Devices.Client
{
    public sealed class MethodResponse
    {
        public MethodResponse(byte[] result, int status)
        {
            Result = result;
            Status = status;
        }

        public byte[] Result { get; }

        public int Status { get; }

        public string ResultAsJson => Result is null ? null : Encoding.UTF8.GetString(Result);
    }
}
