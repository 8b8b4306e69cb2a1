/*
 * Single client to an external service that carries Dante device and discovery requests over the
 * base class's request and subscriber endpoints. Commands go out through Enqueue. Most calls block
 * on the queued item's Waiter until a reply arrives. Pushed server-status, network-change and
 * AES67 flow events come back through handlers registered in the constructor. Those handlers
 * update the last known status or forward to the callbacks stored by StartDanteDiscovery.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using GarroTo;
using GarroTo.Communication.Command.Dante;
using GarroTo.Communication.Command.Server;
using GarroTo.Communication.Event.Dante;
using GarroTo.Communication.Event.Server;
using GarroTo.Communication.Response.Dante;
using GarroTo.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.Services;
using DalroVio.Services.Enums;
using DalroVio.Services.Interfaces;
using DalroVio.Wrapper.Audinate.DanteApi;
using DalroVio.Wrapper.Audinate.Interfaces;

namespace Armonia.ServicesManager;

public sealed class DraviRex : BaseServiceClientManager, IDraviRex, IDanteApiExternalService
{
	#region Private Variables
	/// <summary>
	/// Filled lazily by Istance on first read; the constructor then starts the connection.
	/// </summary>
	private static DraviRex? m_istance;
	private Aes67FlowEventDelegate? m_aes67FlowEventDelegate = null;
	private IHostApplication? m_host;
	private EnableStatus? m_lastServerStatus;
	private NetworkChangedDelegate? m_networkChangedDelegate = null;
	#endregion

	#region Properties
	public static DraviRex Istance => m_istance ?? (m_istance = new DraviRex());
	#endregion

	#region Events
	public event EventHandler<EnableStatus>? OnStatusChanged;
	#endregion

	#region Constructors
	private DraviRex() : base(ServiceHelper.GetRequestEndpoint(), ServiceHelper.GetSubscriberEndpoint(), 1000, 500)
	{
		// The short string keys tie each incoming event type to its handler, and RegisterMessage
		// below does the same for reply types.
		RegisterMessageHandler<ServerStatus>("SS", handlerServerStatusEvent);
		RegisterMessageHandler<DanteNetworkChanged>("DC", handleDanteNetworkChanged);
		RegisterMessageHandler<Aes67FlowEvent>("FE", handleAes67FlowEvent);

		RegisterMessage<DanteDeviceInfoResponse>("DI");
		RegisterMessage<DantePatchingResponse>("DP");

		Start();
	}
	#endregion

	#region Private Functions
	/// <summary>
	/// Stops the client when the host application signals exit.
	/// </summary>
	private void DraviRex_Exit(object sender, DalroVio.MVVM.ShutdownEventArgs e)
	{
		Stop();
	}

	private void handleAes67FlowEvent(Aes67FlowEvent message)
	{
		var param = message.Param;

		if (param != null)
			Task.Factory.StartNew(() =>
			{
				m_aes67FlowEventDelegate?.Invoke(param.Flow, param.ChangeStatus);
			});
	}

	private void handleDanteNetworkChanged(DanteNetworkChanged message)
	{
		var param = message.Param;

		if (param != null)
			Task.Factory.StartNew(() =>
			{
				m_networkChangedDelegate?.Invoke(param.Name, param.ChangeStatus, param.ManufacturerId);
			});
	}

	private void handleNewServerStatus(EnableStatus newStatus)
	{
		m_lastServerStatus = newStatus;
		OnStatusChanged?.Invoke(this, newStatus);
	}

	private void handlerServerStatusEvent(ServerStatus message)
	{
		// Before any status arrives the stored value is null, so the first status received differs
		// and raises OnStatusChanged; repeats of the same status raise nothing.
		if (m_lastServerStatus != message.Param)
			handleNewServerStatus(message.Param);
	}
	#endregion

	#region Public Functions
	/// <summary>
	/// Queues the message and returns without waiting for a reply.
	/// </summary>
	public void Send(IServiceMessage data)
	{
		Enqueue(data);
	}

	public void SetHostApplication(IHostApplication newHost)
	{
		if (m_host is not null)
		{
			// Unhooks the previous host so its Exit no longer stops this client.
			m_host.Exit -= DraviRex_Exit;
		}
		m_host = newHost;
		m_host.Exit += DraviRex_Exit;
	}
	#endregion

	#region IDraviRex Functions
	public bool LinkDanteDevice(string deviceName, DalroVio.Wrapper.Audinate.Models.Internal.PatchingInfoStruct[] patchingInfo, uint numberOfPatching)
	{
		var message = new PatchDanteDevice
		{
			Param = new PatchDanteDevice.PatchingInfos(deviceName, patchingInfo, numberOfPatching)
		};

		var item = Enqueue(message);

		// Blocks the caller until a reply comes back; any reply other than a DantePatchingResponse
		// yields false.
		item.Waiter.WaitOne();

		return item.Response is DantePatchingResponse response && response.Param;
	}

	public void SetDeviceInfos(string deviceName, ref DalroVio.Wrapper.Audinate.Models.Internal.DanteDeviceStruct danteDevice)
	{
		var req = new GetDanteDeviceInfo
		{
			Param = deviceName
		};
		
		var item = Enqueue(req);

		item.Waiter.WaitOne();

		// If the reply has another type, danteDevice keeps the value the caller passed in.
		if (item.Response is DanteDeviceInfoResponse response)
		{
			danteDevice = response.Param;
		}
	}

	public void StartDanteDiscovery(string[] networkInterfaceNames, int numberOfNetworkInterface, NetworkChangedDelegate networkChangedDelegate, Aes67FlowEventDelegate aes67FlowEventDelegate)
	{
		// Clears the old callbacks and waits for the previous discovery to stop before installing
		// the new ones.
		StopDanteDiscovery();

		m_aes67FlowEventDelegate = aes67FlowEventDelegate;
		m_networkChangedDelegate = networkChangedDelegate;

		var message = new StartDanteDiscovery
		{
			Param = new StartDanteDiscovery.Params(networkInterfaceNames, numberOfNetworkInterface)
		};

		Enqueue(message).Waiter.WaitOne();
	}

	public int StartLogging(string filePath, int level, bool quiet)
	{
		throw new NotSupportedException();
	}

	public void StopDanteDiscovery()
	{
		m_networkChangedDelegate = null;
		m_aes67FlowEventDelegate = null;

		Enqueue(new StopDanteDiscovery()).Waiter.WaitOne();
	}

	public void StopLogging()
	{
		throw new NotSupportedException();
	}
	#endregion

	#region IDraviRex - Requests
	/// <summary>
	/// Reads the last status pushed by the server and sends no request, so it is false until a
	/// status event arrives.
	/// </summary>
	public bool IsServerRunning() => m_lastServerStatus == EnableStatus.Run;

	public void RunServer()
	{
		// Sent without waiting; the status only changes once the server pushes a new status event.
		Enqueue(new EnableServer
		{
			Param = EnableStatus.Run
		});
	}

	public void StopServer()
	{
		Enqueue(new EnableServer
		{
			Param = EnableStatus.Stop
		});
	}
	#endregion
}
