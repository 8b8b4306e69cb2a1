// Stand-in for Microsoft.Azure.Devices.Shared.SecurityProviderSymmetricKey (Azure IoT SDK, not served):
// holds the registration id and the two symmetric keys of a device.
using System;

namespace Microsoft.Azure.Devices.Shared
{
    public class SecurityProviderSymmetricKey : IDisposable
    {
        private readonly string m_registrationId;
        private readonly string m_primaryKey;
        private readonly string m_secondaryKey;

        public SecurityProviderSymmetricKey(string registrationId, string primaryKey, string secondaryKey)
        {
            m_registrationId = registrationId;
            m_primaryKey = primaryKey;
            m_secondaryKey = secondaryKey;
        }

        public string GetRegistrationID() => m_registrationId;

        public string GetPrimaryKey() => m_primaryKey;

        public string GetSecondaryKey() => m_secondaryKey;

        public void Dispose()
        {
        }
    }
}
