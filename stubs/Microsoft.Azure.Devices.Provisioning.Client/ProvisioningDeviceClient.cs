// Stand-in for Microsoft.Azure.Devices.Provisioning.Client.ProvisioningDeviceClient (Azure IoT SDK, not
// served). The provisioning service is a host: a device with a registration id and a primary key is
// assigned to the hub "<idScope>.hub.local" of the process; anything else is refused.
using System.Threading.Tasks;
using Microsoft.Azure.Devices.Provisioning.Client.Transport;
using Microsoft.Azure.Devices.Shared;

namespace Microsoft.Azure.Devices.Provisioning.Client
{
    public sealed class ProvisioningDeviceClient
    {
        private readonly string m_idScope;
        private readonly SecurityProviderSymmetricKey m_security;

        private ProvisioningDeviceClient(string idScope, SecurityProviderSymmetricKey security)
        {
            m_idScope = idScope;
            m_security = security;
        }

        public static ProvisioningDeviceClient Create(string globalDeviceEndpoint, string idScope, SecurityProviderSymmetricKey securityProvider, ProvisioningTransportHandler transport)
            => new ProvisioningDeviceClient(idScope, securityProvider);

        public Task<DeviceRegistrationResult> RegisterAsync()
        {
            var deviceId = m_security?.GetRegistrationID();
            if (string.IsNullOrEmpty(m_idScope) || string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(m_security.GetPrimaryKey()))
            {
                return Task.FromResult(new DeviceRegistrationResult(deviceId, null, ProvisioningRegistrationStatusType.Failed, "Unauthorized"));
            }

            return Task.FromResult(new DeviceRegistrationResult(deviceId, m_idScope + ".hub.local", ProvisioningRegistrationStatusType.Assigned, null));
        }
    }

    public enum ProvisioningRegistrationStatusType
    {
        Unassigned,
        Assigning,
        Assigned,
        Failed,
        Disabled
    }

    public sealed class DeviceRegistrationResult
    {
        public DeviceRegistrationResult(string deviceId, string assignedHub, ProvisioningRegistrationStatusType status, string errorMessage)
        {
            DeviceId = deviceId;
            AssignedHub = assignedHub;
            Status = status;
            ErrorMessage = errorMessage;
        }

        public string DeviceId { get; }

        public string AssignedHub { get; }

        public ProvisioningRegistrationStatusType Status { get; }

        public string ErrorMessage { get; }
    }
}
