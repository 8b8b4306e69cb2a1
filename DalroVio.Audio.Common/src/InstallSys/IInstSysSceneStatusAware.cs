/*
 * Generic get and set of a scene status; setting returns success.
 */
namespace DalroVio.Audio.Common.InstallSys
{
	public interface IInstSysSceneStatusAware<TSceneStatus> 
	{
		TSceneStatus GetInstallSysSceneStatus();
		bool SetInstallSysSceneStatus(TSceneStatus status);
	}
}
