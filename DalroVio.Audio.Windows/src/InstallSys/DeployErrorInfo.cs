using DalroVio.Audio.Common.InstallSys.Discovery;

namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// One reason a deploy failed: the installation-system device that refused or did not answer (null
    /// when the failure is not a device's, e.g. nothing to deploy or no server to deploy to) and what
    /// went wrong.
    /// </summary>
    public class DeployErrorInfo
    {
        public DeployErrorInfo(InstSysRemoteDevice device, string message)
        {
            Device = device;
            Message = message;
        }

        public InstSysRemoteDevice Device { get; }

        public string Message { get; }

        public override string ToString()
        {
            return Device == null ? Message : $"{Device.ModelId} {Device.SerialNumber} ({Device.CommunicationAddress}): {Message}";
        }
    }
}
