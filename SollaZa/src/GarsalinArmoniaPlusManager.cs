/*
 * Runs as a Windows service that hosts SollaZa, a background service supervising a server process,
 * and answers request messages through handlers registered under two-letter keys. Main sets up
 * logging from marker files, then Run builds the host, resolves the hosted SollaZa, starts the
 * base manager and blocks inside the host. Device and flow events raised by DanteApiManager become
 * messages passed to EnqueueForPublishing. Each publisher cycle leads with the server's running
 * state. When the host stops SollaZa, its OnServiceStopped event makes this manager call Stop.
 */
using GarroTo;
using GarroTo.Communication;
using GarroTo.Communication.Command.Dante;
using GarroTo.Communication.Command.Server;
using GarroTo.Communication.Enums;
using GarroTo.Communication.Event.Dante;
using GarroTo.Communication.Event.Server;
using GarroTo.Communication.Response.Dante;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Services;
using DalroVio.Services.Enums;
using DalroVio.Services.Interfaces;
using DalroVio.Services.Messages;
using DalroVio.Versioning;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using static DalroVio.Extensions.ILogWriterManagerExtensions;

namespace SollaZa;

/// <summary>
/// Bridges the message interface to the hosted SollaZa service, which supervises the local server
/// process and feeds discovery events to the publisher.
/// </summary>
internal class GarsalinArmoniaPlusManager : BaseServiceServerManager
{
	private const string LOG_FILE_NAME = "general.log";
	private const string LOG_FOLDER = "Logs";
	private static GarsalinArmoniaPlusManager? m_instance;
	private SollaZa? m_sollaZa;

	/// <summary>
	/// Each handler takes its typed command and returns the reply message. The enable,
	/// start-discovery and stop-discovery handlers reply with an EmptyServiceMessage.
	/// </summary>
	public GarsalinArmoniaPlusManager() : base(ServiceHelper.GetReplierEndpoint(), ServiceHelper.GetPublisherEndpoint(), 1000)
	{
		RegisterCommandHandler<EnableServer>("ES", HandleEnableServerMessage);
		RegisterCommandHandler<StartDanteDiscovery>("DD", HandleStartDanteDiscovery);
		RegisterCommandHandler<StopDanteDiscovery>("SD", HandleStopDanteDiscovery);
		RegisterCommandHandler<GetDanteDeviceInfo>("GD", HandleGetDanteDeviceInfo);
		RegisterCommandHandler<PatchDanteDevice>("PD", HandlePatchDanteDevice);

		// Discovery reports through the wrapper's events; they are hooked once, for every discovery.
		DanteApiManager.Instance.DanteDeviceAdded += (_, e) => OnDanteNetworkChange(e.Value.Name, DanteChangeStatusEnum.Added, e.Value.ManufacturerId);
		DanteApiManager.Instance.DanteDeviceRemoved += (_, e) => OnDanteNetworkChange(e.Value.Name, DanteChangeStatusEnum.Removed, e.Value.ManufacturerId);
		DanteApiManager.Instance.AES67FlowAdded += (_, e) => OnAes67FlowEvent(e.Value, DanteChangeStatusEnum.Added);
		DanteApiManager.Instance.AES67FlowRemoved += (_, e) => OnAes67FlowEvent(e.Value, DanteChangeStatusEnum.Removed);
	}

	/// <summary>
	/// Raised from SollaZa.StopAsync after the server process is stopped, so the base manager stops
	/// when the host shuts down.
	/// </summary>
	private void m_sollaZa_OnServiceStopped(object? sender, EventArgs e)
	{
		LogManager.WriteTrace("on service stopped");
		Stop();
	}

	private IServiceMessage HandleGetDanteDeviceInfo(GetDanteDeviceInfo arg)
	{
		// Takes the first device whose name matches exactly and case-sensitively. With no match,
		// the response carries a null Param instead of failing.
		var device = DanteApiManager.Instance.Devices.FirstOrDefault(d => d.Name == arg.Param);
		return new DanteDeviceInfoResponse()
		{
			Param = device == null ? null : new DanteDeviceInfoResponse.DeviceInfo(device)
		};
	}

	private IServiceMessage HandlePatchDanteDevice(PatchDanteDevice arg)
	{
		// Only the first NumberOfPatching entries are passed, and a count above the list length
		// passes them all. The bool from Link becomes the response's Param.
		bool done = DanteApiManager.Instance.Link(
							arg.Param.DeviceName,
							arg.Param.PatchingInfo.Take((int)arg.Param.NumberOfPatching)
							);

		return new DantePatchingResponse()
		{
			Param = done
		};
	}

	private IServiceMessage HandleStartDanteDiscovery(StartDanteDiscovery arg)
	{
		// Discovery starts on a worker task so the reply returns at once. Exceptions from Start
		// are logged there and never reach the caller, so the empty reply says nothing about
		// success.
		Task.Factory.StartNew(() =>
		{
			try
			{
				// Only the first InterfacesNumber names are used: with 2 and three names, the
				// first two are passed.
				DanteApiManager.Instance.Start(arg.Param.InterfacesNames.Take(arg.Param.InterfacesNumber).ToArray());
			}
			catch (Exception e)
			{
				LogManager.WriteError(e.GetLogMessage("Exception while running dante discovery thread."));
			}
		});
		return new EmptyServiceMessage();
	}

	private IServiceMessage HandleStopDanteDiscovery(StopDanteDiscovery arg)
	{
		DanteApiManager.Instance.Stop();
		return new EmptyServiceMessage();
	}

	private static void Main(string[] args)
	{
		string workingFolder = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) ?? string.Empty;
		// A _service_rc.bin file next to the executable selects ReleaseCandidate; without it the
		// type is Release.
		VersionHandler.Type = File.Exists(Path.Combine(workingFolder, "_service_rc.bin")) ? VersionType.ReleaseCandidate : VersionType.Release;
		string logFolder = Path.Combine(workingFolder, LOG_FOLDER);
		// Flags are combined with bitwise OR: Traces always, NetworkTraces when its marker file
		// exists, and All when the deep-log marker exists.
		LogMessageFilter filter = LogMessageFilter.Traces;
		if (File.Exists("enableNetworkTraceLogs.bin"))
		{
			filter |= LogMessageFilter.NetworkTraces;
		}
		if (File.Exists("enableDeepLogs.bin"))
		{
			filter |= LogMessageFilter.All;
		}
		// An existing logging configuration is kept as it is, but the text-file writer is
		// registered in either case.
		if (!LogManager.IsConfigured)
		{
			LogManager.Configure(new LogWriterManager() { GlobalFilter = filter });
		}
		LogManager.WriterManager.RegisterTextFileWriter(logFolder, LOG_FILE_NAME, 5000000);

		LogManager.WriteInformation($"Enabled logs: {filter}");
		LogManager.WriteInformation("running on path -> " + workingFolder);

		// Run does not return until the host shuts down.
		m_instance = new GarsalinArmoniaPlusManager();
		m_instance.Run(args);
	}

	private void OnAes67FlowEvent(AES67Flow flow, DanteChangeStatusEnum changestatus)
	{
		EnqueueForPublishing(new Aes67FlowEvent()
		{
			Param = new Aes67FlowEvent.Params(flow, changestatus),
		});
	}

	private void OnDanteNetworkChange(string name, DanteChangeStatusEnum changestatus, string manufacturerid)
	{
		EnqueueForPublishing(new DanteNetworkChanged()
		{
			Param = new DanteNetworkChanged.Params(name, changestatus, manufacturerid),
		});
	}

	protected IServiceMessage HandleEnableServerMessage(EnableServer message)
	{
		// A request without a status leaves the server as it is.
		if (message.Param == null)
		{
			return new EmptyServiceMessage();
		}

		// Enabled starts the server process and every other status stops it. Both calls are
		// skipped while m_sollaZa is unset.
		if (message.Param == EnableStatus.Enabled)
		{
			m_sollaZa?.RunServer();
		}
		else
		{
			m_sollaZa?.StopServer();
		}

		return new EmptyServiceMessage();
	}

	/// <summary>
	/// Server status is always published first in each cycle, ahead of queued events. m_sollaZa is
	/// set in Run before Start, so it is non-null here.
	/// </summary>
	protected override IEnumerable<IServiceMessage> OnPublisherCycle()
	{
		yield return new ServerStatus()
		{
			Param = m_sollaZa!.IsServiceRunning() ? EnableStatus.Enabled : EnableStatus.Disabled
		};
		// Messages from the base cycle follow the status message in their own order.
		foreach (var serviceMessage in base.OnPublisherCycle())
		{
			yield return serviceMessage;
		}
	}

	public static IHostBuilder CreateHostBuilder(string[] args)
	{
		return Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(args)
			.ConfigureLogging((options) =>
			{
				// Only Information and higher levels reach the Windows event log provider.
				options.AddFilter<Microsoft.Extensions.Logging.EventLog.EventLogLoggerProvider>(level => level >= LogLevel.Information);
			})
			.ConfigureServices((services) =>
			{
				// SollaZa is registered here as a hosted service, and Run resolves it back from
				// the container.
				services.AddHostedService<SollaZa>()
				.Configure<Microsoft.Extensions.Logging.EventLog.EventLogSettings>(config =>
				{
					config.LogName = "Garsalin ArmoniaPlus Service";
					config.SourceName = "Garsalin ArmoniaPlus Service Source";
				});
			})
.UseWindowsService();
	}

	public void Run(string[] args)
	{
		LogManager.WriteTrace("init service");
		IHost host = CreateHostBuilder(args).Build();
		// The cast is direct, so a hosted service of another type throws InvalidCastException. A
		// null lookup throws the initialization exception.
		m_sollaZa = (SollaZa?)(host.Services.GetService(typeof(IHostedService))) ?? throw new Exception("Initialization failed");
		m_sollaZa.OnServiceStopped += m_sollaZa_OnServiceStopped;
		// Start runs before host.Run, so m_sollaZa is already set when a publisher cycle reads it.
		// The server process itself starts only when the host calls SollaZa.StartAsync.
		Start();
		LogManager.WriteTrace("running service");
		host.Run();
	}
}
