// Stand-in for the Azure IoT provisioning transport handlers (not served): the HTTP transport is only
// named by the caller; the stand-in provisioning client keeps everything in the process.
using System;

namespace Microsoft.Azure.Devices.Provisioning.Client.Transport
{
    public abstract class ProvisioningTransportHandler : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    public class ProvisioningTransportHandlerHttp : ProvisioningTransportHandler
    {
    }
}
