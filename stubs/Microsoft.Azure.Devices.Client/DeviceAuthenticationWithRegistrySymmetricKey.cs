// Stand-in for Microsoft.Azure.Devices.Client.DeviceAuthenticationWithRegistrySymmetricKey (Azure IoT
// SDK, not served): the device id and key a client signs in with.
namespace Microsoft.Azure.Devices.Client
{
    public sealed class DeviceAuthenticationWithRegistrySymmetricKey
    {
        public DeviceAuthenticationWithRegistrySymmetricKey(string deviceId, string key)
        {
            DeviceId = deviceId;
            Key = key;
        }

        public string DeviceId { get; }

        public string Key { get; }
    }
}
