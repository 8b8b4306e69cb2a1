/*
 * Deployment controller. It reports deployed, deploying and post-deploy amplifier-init state plus
 * the deployed server, and attempts an async deploy or undeploy, which can optionally be forced.
 */
using DalroVio.Entities;
using System.Threading.Tasks;

namespace DalroVio.Audio.Common.InstallSys
{
    public interface IDeployManager
    {
        bool IsDeployed { get; }
        bool IsPostDeployAmpliInitInProgress { get; }
        bool IsDeploying { get; }
        IProvideCommunicationAddress DeployedServer { get; }

        Task<bool> TryDeploy();
        Task<bool> TryUnDeploy(bool force = false);
    }
}
