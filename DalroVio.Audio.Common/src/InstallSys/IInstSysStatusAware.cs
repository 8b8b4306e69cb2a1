/*
 * Generic get and set of an install-system status; setting returns success.
 */
namespace DalroVio.Audio.Common.InstallSys
{
    public interface IInstSysStatusAware<TStatus> 
    {
        TStatus GetInstallSysStatus();
        bool SetInstallSysStatus(TStatus status);
    }
}
