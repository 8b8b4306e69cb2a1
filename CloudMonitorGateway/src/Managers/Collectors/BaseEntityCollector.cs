/*
 * Base class for per-device collectors. Each collector runs timed polls and meter reads against
 * one remote entity and carries out one-off actions on it: applying speaker presets, unlinking and
 * firmware updates. The poll timer starts in the constructor. The fast and slow meter timers and
 * the initialization command wait until Initialize has run and the entity is connected. Subclasses
 * supply the commands, metrics and bridge layout. The base tracks an outstanding poll in shared
 * fields that the entity's operation and failure events clear. Presets and firmware are downloaded
 * to a temp file, sent using the path for the model's OS type, and then deleted.
 */
using CloudMonitorGateway.Helpers;
using CloudMonitorGateway.Model;
using CloudMonitorGateway.Model.Data;
using Newtonsoft.Json;
using DalroVio;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.Raw;
using DalroVio.Audio.Common.Commands.WMT;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Extensions;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Mezzo;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Extensions;
using DalroVio.SpeakerPreset;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using File = System.IO.File;
using Path = System.IO.Path;

namespace CloudMonitorGateway.Managers.Collectors;

/// <summary>
/// Wraps one RemoteEntity and its ModelInfo. The entity event handlers attached in the constructor
/// stay attached until DisposeManagedResources removes them.
/// </summary>
public abstract class BaseEntityCollector : DisposableBase
{
    #region Constants and Fields

    /// <summary>
    /// Seconds a poll may stay outstanding (m_isPolling still set) before Poll treats it as lost
    /// and sends the command again.
    /// </summary>
    private const int MAX_POLL_TIMEOUT = 40;
    private readonly int m_fastMeterInterval;
    /// <summary>
    /// Each timer is created only when its interval is positive and is left null otherwise; every
    /// later use checks for null.
    /// </summary>
    private readonly Timer m_fastMeterTimer;
    private readonly Timer m_pollingTimer;
    private readonly int m_slowMeterInterval;
    private readonly Timer m_slowMeterTimer;
    /// <summary>
    /// Set when a poll command is sent. Cleared when an operation carrying that same command
    /// arrives or when any command fails. Poll reads it together with m_lastPoll so polls don't
    /// stack up.
    /// </summary>
    private bool m_isPolling;
    /// <summary>
    /// These flags guard against overlapping timer callbacks. A Timer fires on the thread pool on
    /// schedule even if the previous callback is still running, so each callback returns at once
    /// while its flag is set.
    /// </summary>
    private bool m_isRequestingFastMeter;
    private bool m_isRequestingPoll;
    private bool m_isRequestingSlowMeter;
    /// <summary>
    /// UTC time the last poll command was sent, not when it completed; it is compared against
    /// MAX_POLL_TIMEOUT.
    /// </summary>
    private DateTime m_lastPoll;
    /// <summary>
    /// The last poll command sent. Operation events are compared with it to tell the poll reply
    /// from other traffic.
    /// </summary>
    private Command m_pollCommand;
    /// <summary>
    /// Port of the public event socket, saved when OpenCloseWhilePolling discards it. It stays -1
    /// until the first such poll, so the first poll opens no socket.
    /// </summary>
    private int m_discardedPort = -1;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Intervals are in milliseconds, and zero or less disables that timer. The poll timer's first
    /// due time is random in [0, 2 × interval): 5000 ms gives a first poll anywhere within 10 s,
    /// then one every 5 s. The meter timers are created stopped and only started by
    /// onEntityConnected.
    /// </summary>
    protected BaseEntityCollector(EntityCollectorsManager manager, SystemManager systemManager, RemoteEntity entity,
        CommunicationManager communication, ModelInfo modelInfo, int pollingInterval = -1, int fastMeterInterval = -1,
        int slowMeterInterval = -1)
    {
        Manager = manager;
        SystemManager = systemManager;
        Entity = entity;
        ModelInfo = modelInfo;
        Communication = communication;
        m_fastMeterInterval = fastMeterInterval;
        m_slowMeterInterval = slowMeterInterval;
        PollingInterval = pollingInterval;
        if (pollingInterval > 0)
        {
            m_pollingTimer = new Timer(OnPollingTimeout);
            m_pollingTimer.Change(Random.Shared.Next(0, PollingInterval * 2), pollingInterval);
        }

        if (fastMeterInterval > 0)
        {
            m_fastMeterTimer = new Timer(OnFastMeterTimeout);
            m_fastMeterTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        if (slowMeterInterval > 0)
        {
            m_slowMeterTimer = new Timer(OnSlowMeterTimeout);
            m_slowMeterTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        entity.CommandFailed += Entity_CommandFailed;
        entity.OperationInvoked += Entity_OperationInvoked;
        entity.OperationIgnored += Entity_OperationIgnored;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Stays set while ApplySpeakerPreset runs, so a second request made meanwhile is refused.
    /// </summary>
    public bool ApplySpeakerPresetInProgress { get; protected set; }
    protected CommunicationManager Communication { get; }
    public RemoteEntity Entity { get; }
    /// <summary>
    /// Holds only the latest outcome reported through OnCloudCommandFailed or
    /// OnCloudCommandSucceeded.
    /// </summary>
    public bool LastCloudCommandFailed { get; private set; }
    protected EntityCollectorsManager Manager { get; }
    public ModelInfo ModelInfo { get; }
    /// <summary>
    /// Milliseconds. It is -1 when the collector has no poll timer of its own.
    /// </summary>
    protected int PollingInterval { get; }
    public bool ReadDiagnosticsInProgress { get; protected set; }
    public bool SendLogsInProgress { get; protected set; }
    protected SystemManager SystemManager { get; }

    #endregion

    #region Method Declarations

    /// <summary>
    /// The Create methods may return null, which their callers read as "no such command". A null
    /// fast or slow meter command keeps that timer stopped.
    /// </summary>
    protected abstract Command CreateFastMeterCommand();
    protected abstract Command CreateInitializationCommand();

    /// <summary>
    /// Called on every Poll. A null result skips the poll.
    /// </summary>
    protected abstract Command CreatePollCommand(ModelInfo modelInfo, RemoteEntity entity);
    protected abstract Command CreateSlowMeterCommand();
    public abstract BaseAmpUpdateData? Collect();
    public abstract DeviceMetricsData? CollectMetrics();
    /// <summary>
    /// Per-channel bridge flags that are passed to the preset command generators. A null result
    /// makes ApplySpeakerPreset give up.
    /// </summary>
    public abstract bool[]? GetBridgeInformation();
    public abstract void ReadDiagnostics(string uploadUrl, Dictionary<string, string> headers, int timeout);
    public abstract void SendLogs(string uploadUrl, Dictionary<string, string> headers, int timeout);
    public abstract bool SupportsApplySpeakerPreset();
    public abstract bool SupportsReadDiagnostics();

    public abstract bool SupportsSendLogs();

    #endregion

    /// <summary>
    /// Clears the outstanding-poll flag when any command fails, not only the poll, so the next poll
    /// is not held back by the timeout.
    /// </summary>
    protected virtual void Entity_CommandFailed(object? sender, CommandFailedEventArgs e)
    {
        m_isPolling = false;
    }

    /// <summary>
    /// An ignored operation ends the outstanding poll just as an invoked one does, when it carries
    /// the current poll command. Every operation then goes through HandleOperation.
    /// </summary>
    protected virtual void Entity_OperationIgnored(object? sender, OperationInvokedEventArgs e)
    {
        if (e.Operation.Command == m_pollCommand && m_pollCommand != null)
        {
            m_isPolling = false;
            LogManager.WriteNetworkTrace($"Poll operation received for entity {Entity.GetLogDetails()}");
        }

        HandleOperation(e.Operation);
    }

    /// <summary>
    /// Same handling as Entity_OperationIgnored; subclasses can override each one separately.
    /// </summary>
    protected virtual void Entity_OperationInvoked(object? sender, OperationInvokedEventArgs e)
    {
        if (e.Operation.Command == m_pollCommand && m_pollCommand != null)
        {
            m_isPolling = false;
            LogManager.WriteNetworkTrace($"Poll operation received for entity {Entity.GetLogDetails()}");
        }

        HandleOperation(e.Operation);
    }

    /// <summary>
    /// Fires at most once per subscription, because onEntityConnected detaches this handler first.
    /// </summary>
    private void EntityOnConnected(object? sender, RemoteEntityConnectedEventArgs e)
    {
        onEntityConnected();
    }

    /// <summary>
    /// Reads a .spk2 file into key/value data, turns it into one command for the given speaker
    /// index and bridge layout, and sends it synchronously. Returns false on a read failure, a null
    /// command, a missing operation or a reject report. An OS type other than the four listed
    /// throws, and ApplySpeakerPreset turns that into false.
    /// </summary>
    private static bool applySpeakerPresetV2(RemoteEntity entity,
        ModelInfo modelInfo,
        SpeakerPresetFeatures features,
        string path,
        int speakerIdx,
        bool[] bridge)
    {
        using (SpeakerV2Reader reader = new SpeakerV2Reader(path, false))
        {
            if (!reader.TryRead(out Dictionary<string, string> speakerData))
            {
                LogManager.WriteError($"Error while trying to read spk2 {path}");
                return false;
            }

            Command? presetCommand =
                SpeakerV2ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(speakerData, speakerIdx, bridge, features);
            if (presetCommand == null)
            {
                LogManager.WriteError($"Error while generating command for speaker preset on entity ${entity.GetLogDetails()}");
                return false;
            }

            Operation? presetOperation;
            switch (modelInfo.ModelOsType)
            {
                case ModelOsType.Flexa:
                case ModelOsType.Unica:
                    // Flexa and Unica use the login-conditioned send. Poll locks the same entity
                    // object, so this send and a poll's synchronous send never overlap.
                    lock (entity)
                        entity.ExecuteSyncLoginConditionedCommand(presetCommand, out presetOperation);
                    break;
                case ModelOsType.Mezzo:
                case ModelOsType.Nota:
                    // The send's return value is not used; success is judged only by the operation
                    // below.
                    entity.ExecuteSync(presetCommand, out presetOperation);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            string reason = "unknown";
            // True when there is no operation (null != false) or when the device reported a
            // reject. In the null case the call is skipped, so reason stays "unknown".
            if (presetOperation?.HasReportReject(out reason) != false)
            {
                LogManager.WriteError(
                    $"Speaker Preset loading has failed on entity {entity.GetLogDetails()}, reason: {reason}");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Like applySpeakerPresetV2, except that the .spk3 file also carries manufacturer EQ presets
    /// and the caller can force a hizTransformer value.
    /// </summary>
    private static bool applySpeakerPresetV3(RemoteEntity entity,
        ModelInfo modelInfo,
        SpeakerPresetFeatures features,
        string path,
        int speakerIdx,
        bool[] bridge,
        double? hizTransformer,
        string[]? meqs)
    {
        using SpeakerV3Reader reader = new SpeakerV3Reader(File.OpenRead(path));

        // Reads the header, the speaker data and the MEQ data sets grouped by slot key. Any read
        // failure ends with false.
        if (!reader.TryRead(false, out SpeakerV3Header header, out Dictionary<string, string> speakerData,
                out Dictionary<string, List<SpeakerV3Reader.MeqData>> meqData, out string _))
        {
            LogManager.WriteError($"Error while trying to read spk3 {path}");
            return false;
        }

        // A null hizTransformer leaves the transformation unforced at 0. Any value, including 0,
        // forces the transformation with that value.
        double hizTransformation = 0d;
        bool forceHizTransformation = false;
        if (hizTransformer != null)
        {
            forceHizTransformation = true;
            hizTransformation = hizTransformer.Value;
        }

        SpeakerV3ToFlexaCommandHelper.ManufacturerEQInfo? eqInfo = null;

        // A null meqs means no EQ info is passed. Otherwise it must hold exactly three names, one
        // per slot, where an empty string selects the flat EQ.
        if (meqs != null)
        {
            if (meqs.Length != 3)
            {
                LogManager.WriteError(
                    "MEQs received are wrong, we always expect 3 meq info (even FLAT has the empty string rule)");
                return false;
            }

            // Slots are looked up under the keys "0", "1" and "2". A key missing from meqData
            // throws, and ApplySpeakerPreset catches that. A name that matches nothing returns
            // null instead.
            eqInfo = new SpeakerV3ToFlexaCommandHelper.ManufacturerEQInfo();

            (Dictionary<string, string>, string)? infoA =
                findMeqInfo(meqs[0], header.MeqFiles["0"], meqData["0"]);
            (Dictionary<string, string>, string)? infoB =
                findMeqInfo(meqs[1], header.MeqFiles["1"], meqData["1"]);
            (Dictionary<string, string>, string)? infoC =
                findMeqInfo(meqs[2], header.MeqFiles["2"], meqData["2"]);

            // All three slots must resolve. The log shows the name found for each slot, or blank
            // where none was found.
            if (infoA == null || infoB == null || infoC == null)
            {
                LogManager.WriteError(
                    $"MEQs received are wrong: MeqA: {infoA?.Item2}, MeqB: {infoB?.Item2}, MeqC: {infoC?.Item2}");
                return false;
            }

            eqInfo.MeqA = infoA.Value.Item1;
            eqInfo.MeqAName = infoA.Value.Item2;
            eqInfo.MeqB = infoB.Value.Item1;
            eqInfo.MeqBName = infoB.Value.Item2;
            eqInfo.MeqC = infoC.Value.Item1;
            eqInfo.MeqCName = infoC.Value.Item2;
        }

        // eqInfo is still null here when meqs was null.
        Command? presetCommand =
            SpeakerV3ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(speakerData, speakerIdx, bridge, features,
                forceHizTransformation, hizTransformation, eqInfo);
        if (presetCommand == null)
        {
            LogManager.WriteError($"Error while generating command for speaker preset on entity ${entity.GetLogDetails()}");
            return false;
        }

        Operation? presetOperation;
        // Same OS dispatch and entity locking as in applySpeakerPresetV2.
        switch (modelInfo.ModelOsType)
        {
            case ModelOsType.Flexa:
            case ModelOsType.Unica:
                lock (entity)
                    entity.ExecuteSyncLoginConditionedCommand(presetCommand, out presetOperation);
                break;
            case ModelOsType.Mezzo:
            case ModelOsType.Nota:
                entity.ExecuteSync(presetCommand, out presetOperation);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        string reason = "unknown";
        // Same null-or-reject test as in the V2 path.
        if (presetOperation?.HasReportReject(out reason) != false)
        {
            LogManager.WriteError(
                $"Speaker Preset loading has failed on entity {entity.GetLogDetails()}, reason: {reason}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resolves a requested MEQ name in two steps. The header list maps the name (Item2) to a data
    /// name (Item1), and the MeqData with that Name supplies the preset. For example, a request for
    /// "Warm" with entry ("m1", "Warm") and MeqData "m1" returns (its Preset, "m1"): the name
    /// returned is the data name, not the request. An empty request returns the flat EQ named
    /// "FLAT". No match at either step returns null.
    /// </summary>
    private static (Dictionary<string, string>, string)? findMeqInfo(string requestedMeq,
        List<Tuple<string, string>> meqFiles, List<SpeakerV3Reader.MeqData> meqDataSource)
    {
        if (requestedMeq == string.Empty)
            return (SpeakerV3ToFlexaCommandHelper.GetFlatManufacturerEQ(), "FLAT");

        Tuple<string, string>? found = meqFiles.Find(t => t.Item2 == requestedMeq);
        if (found == null)
        {
            return null;
        }

        SpeakerV3Reader.MeqData? meq = meqDataSource.Find(m => m.Name == found.Item1);
        if (meq == null)
            return null;

        return (meq.Preset, meq.Name);

    }

    /// <summary>
    /// Starts the meter timers and sends the initialization command. Detaching the Connected
    /// handler first means a later reconnect neither restarts the timers nor resends the
    /// initialization.
    /// </summary>
    private void onEntityConnected()
    {
        Entity.Connected -= EntityOnConnected;

        // A collector that the manager polls has no polling interval of its own (-1): its meters start at once.
        Command? fastMeterCommand = CreateFastMeterCommand();
        // The command is built only to check that one exists; each timer tick builds its own.
        if (m_fastMeterTimer != null && fastMeterCommand != null)
        {
            // The first tick falls in [0, 2 × PollingInterval) ms, then ticks repeat every
            // m_fastMeterInterval. Math.Max keeps the upper bound at 0 when PollingInterval is -1,
            // and Random.Next(0, 0) returns 0.
            m_fastMeterTimer.Change(Random.Shared.Next(0, Math.Max(0, PollingInterval * 2)), m_fastMeterInterval);
        }
        
        Command? slowMeterCommand = CreateSlowMeterCommand();
        if (m_slowMeterTimer != null && slowMeterCommand != null)
        {
            m_slowMeterTimer.Change(Random.Shared.Next(0, Math.Max(0, PollingInterval * 2)), m_slowMeterInterval);
        }

        // Sent with Execute, so no result is awaited here. A null command means no initialization
        // is needed.
        Command? command = CreateInitializationCommand();
        if (command == null)
        {
            return;
        }

        Entity.Execute(command);
    }

    /// <summary>
    /// Timer callback that sends one fast meter command without waiting for its reply, so the flag
    /// only covers building and sending it. Exceptions are logged rather than rethrown, since an
    /// unhandled exception in a Timer callback ends the process. The finally block clears the flag
    /// on every path, including the null-command return.
    /// </summary>
    private void OnFastMeterTimeout(object? state)
    {
        if (m_isRequestingFastMeter)
        {
            LogManager.WriteTrace($"Fast Meter skipped for entity {Entity.GetLogDetails()}: a fast meter request is already in process");
            return;
        }

        m_isRequestingFastMeter = true;

        try
        {
            Command? command = CreateFastMeterCommand();
            if (command == null)
            {
                LogManager.WriteWarning($"Fast Meter asked for entity {Entity.GetLogDetails()} but it does not have a fast meter command");
                return;
            }

            Entity.Execute(command);
        }
        catch (Exception exception)
        {
            exception.LogAsError();
        }
        finally
        {
            m_isRequestingFastMeter = false;
        }
    }

    /// <summary>
    /// Runs one poll per tick, following the manager's ZMQ public event strategy. Both non-default
    /// strategies keep the public event socket live only around the poll, and for at least one
    /// second from its start. A poll taking 300 ms is followed by a 700 ms sleep; one taking 1200
    /// ms gives -200 and no sleep. Ticks that fire during the sleep are skipped by the flag.
    /// </summary>
    private void OnPollingTimeout(object? state)
    {
        if (m_isRequestingPoll)
        {
            LogManager.WriteTrace($"Polling skipped for entity {Entity.GetLogDetails()}: a poll request is already in process");
            return;
        }

        m_isRequestingPoll = true;

        try
        {
            switch (Manager.ZmqPublicEventStrategy)
            {
                case EntityCollectorsManager.ZmqPubEventStrategy.IgnoreWhileNotPolling:
                    // Lets public event data in while polling. A link that is not a ZmqLink is
                    // left untouched.
                    if (Communication.TryGetEntityLink(Entity, out Link? linkIgnore) && linkIgnore is ZmqLink zmqLinkIgnore)
                        zmqLinkIgnore.IgnorePublicEventSocketData = false;

                    DateTime pollStartTime = DateTime.Now;
                    Poll();
                    
                    int dif1Sec = (int)(1000d - (DateTime.Now - pollStartTime).TotalMilliseconds);
                    if (dif1Sec > 0)
                    {
                        Thread.Sleep(dif1Sec);
                    }
                    
                    // The link is looked up again rather than reused, then muted after the wait.
                    if (Communication.TryGetEntityLink(Entity, out linkIgnore) && linkIgnore is ZmqLink zmqLinkIgnore2)
                        zmqLinkIgnore2.IgnorePublicEventSocketData = true;
                    break;
                case EntityCollectorsManager.ZmqPubEventStrategy.OpenCloseWhilePolling:
                    // Reopens the socket on the port saved by the previous discard. Skipped on the
                    // first poll, while m_discardedPort is still -1.
                    if (m_discardedPort > 0 && Communication.TryGetEntityLink(Entity, out Link? linkOc) &&
                        linkOc is ZmqLink zmqLinkOc)
                        zmqLinkOc.ConfigurePublicEventSocket(m_discardedPort);

                    DateTime dateTime = DateTime.Now;
                    Poll();
                    int dif = (int)(1000d - (DateTime.Now - dateTime).TotalMilliseconds);
                    if (dif > 0)
                    {
                        Thread.Sleep(dif);
                    }

                    if (Communication.TryGetEntityLink(Entity, out linkOc) && linkOc is ZmqLink zmqLink2)
                    {
                        // The port is read before the discard so the next poll can reopen the same
                        // one.
                        m_discardedPort = zmqLink2.GetConfiguredPublicEventSocketPort();
                        zmqLink2.DiscardPublicEventSocket();
                    }

                    break;
                case EntityCollectorsManager.ZmqPubEventStrategy.Default:
                    Poll();
                    break;
                // An unknown strategy throws, and the catch below logs it.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        catch (Exception exception)
        {
            exception.LogAsError();
        }
        finally
        {
            m_isRequestingPoll = false;
        }
    }

    /// <summary>
    /// Same pattern as OnFastMeterTimeout, with the slow meter command and a separate flag, so fast
    /// and slow requests never block each other.
    /// </summary>
    private void OnSlowMeterTimeout(object? state)
    {
        if (m_isRequestingSlowMeter)
        {
            LogManager.WriteTrace($"Slow Meter skipped for entity {Entity.GetLogDetails()}: a slow meter request is already in process");
            return;
        }

        m_isRequestingSlowMeter = true;

        try
        {
            Command? command = CreateSlowMeterCommand();
            if (command == null)
            {
                LogManager.WriteWarning($"Slow Meter asked for entity {Entity.GetLogDetails()} but it does not have a slow meter command");
                return;
            }

            Entity.Execute(command);
        }
        catch (Exception exception)
        {
            exception.LogAsError();
        }
        finally
        {
            m_isRequestingSlowMeter = false;
        }
    }

    /// <summary>
    /// Must be called once after construction for the meter timers and the initialization command
    /// to start; the poll timer is already running by then. If the entity is offline, the work
    /// waits for its Connected event.
    /// </summary>
    internal void Initialize()
    {
        if (!Entity.IsConnected)
        {
            Entity.Connected += EntityOnConnected;
            return;
        }

        onEntityConnected();
    }

    /// <summary>
    /// Only the latest result is kept; a success after a failure clears the flag.
    /// </summary>
    internal virtual void OnCloudCommandFailed()
    {
        LastCloudCommandFailed = true;
    }

    internal virtual void OnCloudCommandSucceeded()
    {
        LastCloudCommandFailed = false;
    }

    /// <summary>
    /// Detaches every entity handler, including Connected in case the entity never connected after
    /// Initialize. Each timer is stopped (-1 is Timeout.Infinite) and then disposed; Dispose does
    /// not wait for a callback that is already running.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        Entity.CommandFailed -= Entity_CommandFailed;
        Entity.OperationInvoked -= Entity_OperationInvoked;
        Entity.OperationIgnored -= Entity_OperationIgnored;
        Entity.Connected -= EntityOnConnected;

        Timer? pollingTimer = m_pollingTimer;
        if (pollingTimer != null)
        {
            pollingTimer.Change(-1, -1);
            pollingTimer.Dispose();
        }

        Timer? fastMeterTimer = m_fastMeterTimer;
        if (fastMeterTimer != null)
        {
            fastMeterTimer.Change(-1, -1);
            fastMeterTimer.Dispose();
        }

        Timer? slowMeterTimer = m_slowMeterTimer;
        if (slowMeterTimer != null)
        {
            slowMeterTimer.Change(-1, -1);
            slowMeterTimer.Dispose();
        }

        base.DisposeManagedResources();
    }

    /// <summary>
    /// Subclasses can replace the command that Blink sends.
    /// </summary>
    protected virtual Command GetBlinkCommand()
    {
        return new Blink();
    }

    /// <summary>
    /// Flattens aggregated operations recursively. The recursive call is virtual, so an override
    /// receives each inner operation in turn. The base does nothing with a plain operation.
    /// </summary>
    protected virtual void HandleOperation(Operation operation)
    {
        if (operation is AggregatedOperation aggregatedOperation)
            foreach (Operation innerOperation in aggregatedOperation.Operations)
                HandleOperation(innerOperation);
    }

    /// <summary>
    /// Hook that Poll calls after setting the polling state and just before the command is sent.
    /// </summary>
    protected virtual void OnPolling()
    {
    }

    #region Public Methods

    /// <summary>
    /// Downloads the preset into a fresh temp folder and picks the feature set from the OS type. It
    /// then reads the bridge layout and applies the file as .spk2 or .spk3 according to its
    /// extension. Returns false on a call made while one is running, a download failure, missing
    /// bridge data, an unsupported extension or any failure in the apply helpers. Once set, the
    /// in-progress flag is cleared on every return.
    /// </summary>
    public async Task<bool> ApplySpeakerPreset(string requestPreset, int speakerIdx, double? hizTransformer, string[]? meqs)
    {
        if (ApplySpeakerPresetInProgress)
        {
            LogManager.WriteInformation($"Speaker preset applying already in progress for entity {Entity.GetLogDetails()}");
            return false;
        }

        ApplySpeakerPresetInProgress = true;

        LogManager.WriteInformation($"Beginning apply speaker preset for {Entity.GetLogDetails()}. Params:\n" +
                                    $"Preset: {requestPreset}\n" +
                                    $"Speaker IDX: {speakerIdx}\n" +
                                    $"HiZ Transformer: {hizTransformer}\n" +
                                    $"MEQs: {JsonConvert.SerializeObject(meqs)}");

        string presetTemp = TempManager.GetUniqueTempFolder();
        // The name is stripped to a file name, unescaped, then stripped again, so an escaped
        // separator cannot add directories. For example, ".../a%2Fb.spk3" becomes "a%2Fb.spk3",
        // then "a/b.spk3", and finally "b.spk3".
        string presetName = Path.GetFileName(Uri.UnescapeDataString(Path.GetFileName(requestPreset)));
        string tempPresetPath = Path.Combine(presetTemp, presetName);

        try
        {
            // The whole file is read into memory and then written out. Any failure deletes the
            // partial file and clears the flag.
            using (HttpClient httpClient = new HttpClient())
            {
                byte[] presetContent = await httpClient.GetByteArrayAsync(requestPreset);
                await File.WriteAllBytesAsync(tempPresetPath, presetContent);
            }
        }
        catch (Exception e)
        {
            e.LogAsError($"Exception while downloading speaker preset for {Entity.GetLogDetails()} from {requestPreset}");
            DalroVio.IO.File.TryDelete(tempPresetPath);
            ApplySpeakerPresetInProgress = false;
            return false;
        }

        LogManager.WriteInformation($"File {requestPreset} downloaded in {tempPresetPath} for entity {Entity.GetLogDetails()}");

        // Unica shares the Flexa feature set.
        SpeakerPresetFeatures features = ModelInfo.ModelOsType switch
        {
            ModelOsType.Flexa => SpeakerPresetFeatures.Flexa,
            ModelOsType.Mezzo => SpeakerPresetFeatures.Mezzo,
            ModelOsType.Nota => SpeakerPresetFeatures.Nota,
            ModelOsType.Unica => SpeakerPresetFeatures.Flexa,
            _ => throw new ArgumentOutOfRangeException(nameof(ModelInfo.ModelOsType), ModelInfo.ModelOsType, null)
        };

        bool[]? bridge = GetBridgeInformation();
        if (bridge == null)
        {
            LogManager.WriteInformation($"Cannot read bridge information for entity {Entity.GetLogDetails()}");
            ApplySpeakerPresetInProgress = false;
            return false;
        }

        try
        {
            // The extension check ignores case. Anything other than .spk2 or .spk3 throws into the
            // catch below and yields false.
            string ext = Path.GetExtension(tempPresetPath).ToLowerInvariant();
            switch (ext)
            {
                case ".spk2":
                    return applySpeakerPresetV2(Entity, ModelInfo, features, tempPresetPath, speakerIdx, bridge);
                case ".spk3":
                    return applySpeakerPresetV3(Entity, ModelInfo, features, tempPresetPath, speakerIdx, bridge, hizTransformer, meqs);
                default:
                    throw new ArgumentOutOfRangeException($"File {ext} is not supported as speaker preset");
            }
        }
        catch (Exception exception)
        {
            exception.LogAsError($"Exception while applying preset on entity '{Entity.GetLogDetails()}'");
            return false;
        }
        finally
        {
            // Runs after the helper's result has been computed, so the file is deleted and the
            // flag cleared on success and failure alike.
            DalroVio.IO.File.TryDelete(tempPresetPath);
            ApplySpeakerPresetInProgress = false;
        }
    }

    /// <summary>
    /// Returns the result of the synchronous send; the operation itself is discarded.
    /// </summary>
    public bool Blink()
    {
        return Entity.ExecuteSync(GetBlinkCommand(), out _);
    }

    /// <summary>
    /// Sends the subclass's poll command synchronously unless a poll is still outstanding. An
    /// outstanding poll blocks new ones for MAX_POLL_TIMEOUT seconds from when it was sent. If it
    /// was sent 25 s ago, this poll is skipped; if 45 s ago, a warning is logged and the command
    /// goes out again. A disconnected entity is skipped without changing the polling state.
    /// </summary>
    public void Poll()
    {
        Command? command = CreatePollCommand(ModelInfo, Entity);
        if (command == null)
        {
            LogManager.WriteNetworkTrace($"Polling skipped for entity {Entity.GetLogDetails()}: no poll command defined");
            return;
        }

        // m_isPolling is normally cleared by the operation and failure handlers. If neither ever
        // fires, this time check lets polling recover.
        if (m_isPolling)
            if ((DateTime.UtcNow - m_lastPoll).TotalSeconds < MAX_POLL_TIMEOUT)
            {
                LogManager.WriteTrace(
                    $"Polling skipped for entity {Entity.GetLogDetails()}: entity is polling ({(DateTime.UtcNow - m_lastPoll).TotalSeconds} seconds from the last succeeded poll)");
                return;
            }
            else
                LogManager.WriteWarning(
                    $"Polling of entity {Entity.GetLogDetails()} exceeded {MAX_POLL_TIMEOUT} seconds. resending the command.");

        if (!Entity.IsConnected)
        {
            LogManager.WriteTrace(
                $"Polling skipped for entity {Entity.GetLogDetails()}: entity is not online ({(DateTime.UtcNow - m_lastPoll).TotalSeconds} seconds from the last succeeded poll)");
            return;
        }

        // State is set before sending, so operation events raised while ExecuteSync runs already
        // find m_pollCommand and can clear m_isPolling.
        m_isPolling = true;
        m_pollCommand = command;

        LogManager.WriteTrace($"Polling entity {Entity.GetLogDetails()}");
        m_lastPoll = DateTime.UtcNow;
        OnPolling();
        // Same lock as the Flexa/Unica preset send, so a poll waits for a running preset command,
        // and a preset command waits for a running poll.
        lock (Entity)
        {
            Entity.ExecuteSync(command, out _);
        }
    }

    /// <summary>
    /// Clears the device's project info by writing an empty string, using a command chosen by OS
    /// type. Returns false when the send fails, when the OS type is unsupported (which is logged),
    /// or when the device reports a reject.
    /// </summary>
    public bool Unlink()
    {
        Operation? operation;
        switch (ModelInfo.ModelOsType)
        {
            case ModelOsType.Flexa:
            case ModelOsType.Unica:
                if (!Entity.ExecuteSyncLoginConditionedCommand(new SetStringRawValue("", "/Device/Config/PROJECT_INFO"),
                        out operation))
                {
                    return false;
                }

                break;
            case ModelOsType.Mezzo:
            case ModelOsType.Nota:
                if (!Entity.ExecuteSync(
                        new WriteRawStringArea("",
                            MezzoMemoryMap.Map.ProjectInfoArea.ProjectInfo),
                        out operation))
                {
                    return false;
                }

                break;
            case ModelOsType.WallMountTouch:
            case ModelOsType.ViewsHost:
                if (!Entity.ExecuteSync(new SetProjectInfoCommand(""),
                        out operation))
                {
                    return false;
                }

                break;
            default:
                LogManager.WriteError($"Unsupported model os type: {ModelInfo.ModelOsType}");
                return false;
        }

        // Every case that reaches this line has assigned operation, since the default case
        // returns.
        if (operation.HasReportReject(out string reason))
        {
            LogManager.WriteError($"Unlink failed for reason: {reason}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Downloads the firmware to a temp file, hands it to the update helper for the model's OS
    /// type, and then deletes the file. Returns false on a download exception, an unsupported OS
    /// type or an exception during the update; otherwise it returns the helper's result.
    /// </summary>
    public async Task<bool> UpdateFirmware(string requestFirmware)
    {
        LogManager.WriteInformation($"Beginning firmware update of {Entity.GetLogDetails()} with file {requestFirmware}");

        string fwTemp = TempManager.GetUniqueTempFolder();

        // Throws for a string that is not an absolute URI. This happens before the try blocks, so
        // the exception reaches the caller.
        Uri uri = new Uri(requestFirmware);

        string tempFwPath;
        if (uri.IsFile)
        {
            tempFwPath = Path.Combine(fwTemp, Path.GetFileName(uri.LocalPath));
        }
        else
        {
            string? lastSegment = uri.Segments.LastOrDefault();
            if (!string.IsNullOrWhiteSpace(lastSegment) && DalroVio.IO.Path.IsValidFileName(lastSegment))
            {
                tempFwPath = Path.Combine(fwTemp, lastSegment);
            }
            else
            {
                tempFwPath = DalroVio.IO.Path.GetUniqueFileName(fwTemp, ".tmp");
            }
        }

        HttpClient? downloadClient = null;
        HttpResponseMessage? downloadResponse = null;
        Stream? downloadStream = null;
        FileStream? downloadFile = null;

        // The response is streamed to disk rather than buffered whole in memory. A failure deletes
        // whatever part of the file was written.
        try
        {
            downloadClient = new HttpClient();
            downloadResponse = await downloadClient.GetAsync(uri);
            downloadStream = await downloadResponse.Content.ReadAsStreamAsync();
            downloadFile = File.OpenWrite(tempFwPath);
            await downloadStream.CopyToAsync(downloadFile);
        }
        catch (Exception e)
        {
            e.LogAsError($"Exception while downloading firmware for {Entity.GetLogDetails()} from {requestFirmware}");
            DalroVio.IO.File.TryDelete(tempFwPath);
            return false;
        }
        finally
        {
            // Disposed in reverse order of creation on success and failure alike, which closes the
            // file before the update step runs.
            if (downloadFile != null) await downloadFile.DisposeAsync();
            if (downloadStream != null) await downloadStream.DisposeAsync();
            downloadResponse?.Dispose();
            downloadClient?.Dispose();
        }

        LogManager.WriteInformation($"File {requestFirmware} downloaded in {tempFwPath} for entity {Entity.GetLogDetails()}");

        try
        {
            // Each OS type has its own helper; types not listed are logged and return false.
            switch (ModelInfo.ModelOsType)
            {
                case ModelOsType.Flexa:
                    return await FirmwareUpdateHelper.PerformFlexaUpdate(Entity, tempFwPath);

                case ModelOsType.Unica:
                    return await FirmwareUpdateHelper.PerformUnicaUpdate(Entity, tempFwPath);

                case ModelOsType.Mezzo:
                    return await FirmwareUpdateHelper.PerformMezzoUpdate(Entity, tempFwPath);

                case ModelOsType.Nota:
                    return await FirmwareUpdateHelper.PerformNotaUpdate(Entity, tempFwPath);

                case ModelOsType.WallMountTouch:
                    return await FirmwareUpdateHelper.PerformWallMountTouchUpdate(Entity, tempFwPath);
                
                case ModelOsType.ViewsHost:
                    return await FirmwareUpdateHelper.PerformViewsHostUpdate(Entity, tempFwPath);

                default:
                    LogManager.WriteError($"firmware update is not supported for os type {ModelInfo.ModelOsType}");
                    return false;
            }
        }
        catch (Exception e)
        {
            e.LogAsError($"Exception while updating '{Entity.GetLogDetails()}'");
            return false;
        }
        finally
        {
            // Runs after the update completes or fails, so the downloaded file never outlives the
            // call.
            DalroVio.IO.File.TryDelete(tempFwPath);
        }
    }

    #endregion
}
