/*
 * Gives managers a one-time asynchronous Initialize around OnInitialize; IsInitialized is set only
 * on success, so a failed attempt can be retried.
 */
using System.Threading.Tasks;
using DalroVio.BaseImplementations;

namespace CloudMonitorGateway.Managers;

public abstract class ManagerBase : DisposableBase
{
	public bool IsInitialized { get; private set; }
	protected bool IsInitializing { get; private set; }

	public async Task Initialize()
	{
		if (IsInitialized || IsInitializing)
			return;
		IsInitializing = true;
		try
		{
			await OnInitialize();
			IsInitialized = true;
		}
		finally
		{
			IsInitializing = false;
		}
	}

	protected abstract Task OnInitialize();
}
