using System.Text;
using DalroVio.Wrapper.Audinate.Diagnostics;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Internal;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Models.Internal;

namespace DalroVio.Wrapper.Audinate
{
    /// <summary>
    /// Public face of the native Dante bridge: runs discovery, keeps the discovered devices and
    /// AES67 flows together with the offline ones the user creates, and patches devices.
    /// </summary>
    /// <remarks>
    /// Native discovery callbacks are copied and handled one at a time on the <see cref="WorkQueue"/>
    /// thread. A user-created device or flow that discovery finds takes the discovered state and,
    /// when discovery loses it again, goes back offline instead of disappearing.
    /// </remarks>
    public sealed class DanteApiManager
    {
        private const char FIELD_SEPARATOR = '\t';
        private const string DEVICE_ENTRY = "DEVICE";
        private const string FLOW_ENTRY = "FLOW";
        private const string SDP_FLOW_ENTRY = "SDP";
        private const string DOLBY_FLOW_ENTRY = "DOLBY";

        /// <summary>
        /// Channel count of a new offline flow made from its name alone; a flow with no channel is
        /// not offered for patching.
        /// </summary>
        private const uint DEFAULT_OFFLINE_FLOW_CHANNELS = 1;

        private readonly object m_gate = new();
        private readonly List<DanteDevice> m_devices = new();
        private readonly List<AES67Flow> m_flows = new();

        /// <summary>
        /// Held for as long as discovery can call back, so the native side never calls a
        /// collected delegate.
        /// </summary>
        private readonly DanteApi.DeviceEventDelegate m_deviceCallback;
        private readonly DanteApi.Aes67FlowEventDelegate m_flowCallback;

        public static DanteApiManager Instance { get; } = new DanteApiManager();

        /// <summary>Gets a value indicating whether the native Dante bridge could be loaded.</summary>
        public static bool IsNativeLibraryLoaded => DanteApi.IsLibraryLoaded;

        public event EventHandler<ValueEventArgs<string[]>> Started;
        public event EventHandler Stopped;
        public event EventHandler<ValueEventArgs<DanteDevice>> DanteDeviceAdded;
        public event EventHandler<ValueEventArgs<DanteDevice>> DanteDeviceRemoved;
        public event EventHandler<ValueEventArgs<AES67Flow>> AES67FlowAdded;
        public event EventHandler<ValueEventArgs<AES67Flow>> AES67FlowRemoved;

        /// <summary>Gets a value indicating whether discovery is running.</summary>
        public bool Active { get; private set; }

        /// <summary>Gets a snapshot of the discovered and user-created devices.</summary>
        public IReadOnlyList<DanteDevice> Devices
        {
            get
            {
                lock (m_gate)
                {
                    return m_devices.ToArray();
                }
            }
        }

        /// <summary>Gets a snapshot of the discovered and user-created AES67 flows.</summary>
        public IReadOnlyList<AES67Flow> AES67Flows
        {
            get
            {
                lock (m_gate)
                {
                    return m_flows.ToArray();
                }
            }
        }

        private DanteApiManager()
        {
            m_deviceCallback = OnDeviceEvent;
            m_flowCallback = OnAes67FlowEvent;
        }

        #region Discovery

        /// <summary>
        /// Starts the bridge and discovery on the given network interfaces, after setting up the
        /// domain manager when <paramref name="ddmConfig"/> is enabled. Throws
        /// <see cref="NotSupportedException"/> when the native bridge is not loaded.
        /// </summary>
        /// <returns>True when discovery runs.</returns>
        public bool Start(string[] networkInterfaceNames, DdmConfig ddmConfig = null)
        {
            if (Active)
            {
                return true;
            }

            var names = networkInterfaceNames ?? Array.Empty<string>();
            var result = DanteApi.Initialize();
            if (result != 0)
            {
                WrapperTrace.Error($"Dante bridge initialisation failed with code {result}");
                return false;
            }

            if (ddmConfig is { IsEnabled: true })
            {
                DanteApi.ConfigureDdm(ddmConfig.Host, ddmConfig.Port, ddmConfig.Username, ddmConfig.Password, ddmConfig.Domain);
            }

            if (!DanteApi.StartDiscovery(names, names.Length, m_deviceCallback, m_flowCallback))
            {
                WrapperTrace.Error("Dante discovery could not be started");
                DanteApi.Teardown();
                return false;
            }

            Active = true;
            Started?.Invoke(this, new ValueEventArgs<string[]>(names));
            return true;
        }

        /// <summary>
        /// Stops discovery and the bridge. Every discovered device and flow is then lost, as if
        /// discovery had reported it removed.
        /// </summary>
        public void Stop()
        {
            if (!Active)
            {
                return;
            }

            DanteApi.StopDiscovery();
            DanteApi.Teardown();
            Active = false;

            foreach (var device in Devices.Where(d => d.IsReachable))
            {
                removeDiscoveredDevice(device);
            }

            foreach (var flow in AES67Flows.Where(f => f.IsReachable && !f.IsRawDiscovered()))
            {
                removeDiscoveredFlow(flow);
            }

            Stopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Starts the native bridge's log file.</summary>
        /// <returns>True when the log was started.</returns>
        public bool StartNativeLog(string filePath, NativeLogLevel level, bool quiet)
        {
            return DanteApi.StartLog(filePath, (int)level, quiet) == 0;
        }

        public void StopNativeLog()
        {
            DanteApi.StopLog();
        }

        /// <summary>
        /// Patches the receive channels of a device to the given transmitters ("channel@device").
        /// </summary>
        /// <returns>True when the bridge accepted the patch.</returns>
        public bool Link(string deviceName, IEnumerable<DanteSubscription> subscriptions)
        {
            var patches = subscriptions
                .Select(s => new PatchingInfoStruct(s.RxChannel, NativeMarshalling.ToFixedAnsi(s.Transmitter, 128)))
                .ToArray();
            return DanteApi.LinkDevice(deviceName, patches, (uint)patches.Length);
        }

        /// <summary>
        /// Native device callback: the data is copied and handled on the worker thread.
        /// </summary>
        internal void OnDeviceEvent(in DanteDeviceStruct device, ChangeDeviceStatus changeStatus, string manufacturerId)
        {
            var copy = device;
            WorkQueue.Enqueue(() => handleDeviceEvent(copy, changeStatus, manufacturerId));
        }

        /// <summary>
        /// Native AES67 flow callback: the data is copied and handled on the worker thread.
        /// </summary>
        internal void OnAes67FlowEvent(AES67FlowStruct flow, ChangeDeviceStatus changeStatus)
        {
            WorkQueue.Enqueue(() => handleFlowEvent(flow, changeStatus));
        }

        private void handleDeviceEvent(DanteDeviceStruct data, ChangeDeviceStatus changeStatus, string manufacturerId)
        {
            var name = data.name.ToUtf8String();
            DanteDevice added = null;
            DanteDevice current;
            lock (m_gate)
            {
                current = m_devices.FirstOrDefault(d => d.Name == name);
                if (changeStatus != ChangeDeviceStatus.Removed)
                {
                    if (current is null)
                    {
                        added = new DanteDevice(data) { ManufacturerId = manufacturerId };
                        m_devices.Add(added);
                    }
                    else
                    {
                        current.ManufacturerId = manufacturerId;
                        current.UpdateDeviceInfos(data);
                    }
                }
            }

            if (changeStatus == ChangeDeviceStatus.Removed)
            {
                if (current is not null)
                {
                    removeDiscoveredDevice(current);
                }
            }
            else if (added is not null)
            {
                DanteDeviceAdded?.Invoke(this, new ValueEventArgs<DanteDevice>(added));
            }
        }

        private void handleFlowEvent(AES67FlowStruct data, ChangeDeviceStatus changeStatus)
        {
            var name = data.name.ToUtf8String();
            AES67Flow added = null;
            AES67Flow current;
            lock (m_gate)
            {
                current = m_flows.FirstOrDefault(f => f.Name == name);
                if (changeStatus != ChangeDeviceStatus.Removed)
                {
                    if (current is null)
                    {
                        added = new AES67Flow(data);
                        m_flows.Add(added);
                    }
                    else
                    {
                        current.UpdateFlowInfos(data);
                    }
                }
            }

            if (changeStatus == ChangeDeviceStatus.Removed)
            {
                if (current is not null)
                {
                    removeDiscoveredFlow(current);
                }
            }
            else if (added is not null)
            {
                AES67FlowAdded?.Invoke(this, new ValueEventArgs<AES67Flow>(added));
            }
        }

        /// <summary>
        /// A lost device the user created goes back offline; any other is dropped.
        /// </summary>
        private void removeDiscoveredDevice(DanteDevice device)
        {
            if (device.CreatedByUser)
            {
                device.BecomeOffline();
                return;
            }

            if (removeFrom(m_devices, device))
            {
                DanteDeviceRemoved?.Invoke(this, new ValueEventArgs<DanteDevice>(device));
            }
        }

        private void removeDiscoveredFlow(AES67Flow flow)
        {
            if (flow.CreatedByUser)
            {
                flow.BecomeOffline();
                return;
            }

            if (removeFrom(m_flows, flow))
            {
                AES67FlowRemoved?.Invoke(this, new ValueEventArgs<AES67Flow>(flow));
            }
        }

        private bool removeFrom<T>(List<T> list, T item)
        {
            lock (m_gate)
            {
                return list.Remove(item);
            }
        }

        #endregion

        #region Devices

        public bool AlreadyExistsDanteDeviceName(string name)
        {
            lock (m_gate)
            {
                return m_devices.Any(d => d.Name == name);
            }
        }

        /// <summary>
        /// Names of the devices containing <paramref name="filter"/> (any case); all of them for a
        /// blank filter.
        /// </summary>
        public IEnumerable<string> GetDevicesName(string filter)
        {
            return filterNames(Devices.Select(d => d.Name), filter);
        }

        /// <summary>
        /// Labels of the transmit channels of a device that contain <paramref name="filter"/>;
        /// none when the device is unknown.
        /// </summary>
        public IEnumerable<string> GetTxChannelsNameOfDevice(string deviceName, string filter)
        {
            var device = Devices.FirstOrDefault(d => d.Name == deviceName);
            return device?.GetTxChannelsLabel(filter) ?? Enumerable.Empty<string>();
        }

        /// <summary>
        /// Finds the transmit channel labelled <paramref name="channelLabel"/> on the named device.
        /// </summary>
        public bool TryGetTrasmitter(string deviceName, string channelLabel, out TxChannel transmitter)
        {
            var device = Devices.FirstOrDefault(d => d.Name == deviceName);
            transmitter = device?.TxChannels.FirstOrDefault(c => c.Label == channelLabel);
            return transmitter is not null;
        }

        /// <summary>
        /// Adds an offline device with no channel.
        /// </summary>
        /// <returns>The new device, or null when the name is blank or already taken.</returns>
        public DanteDevice AddOfflineDevice(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            DanteDevice device;
            lock (m_gate)
            {
                if (m_devices.Any(d => d.Name == name))
                {
                    return null;
                }

                device = new DanteDevice(name, true);
                m_devices.Add(device);
            }

            DanteDeviceAdded?.Invoke(this, new ValueEventArgs<DanteDevice>(device));
            return device;
        }

        public bool RenameUserCreatedDevice(string oldName, string newName)
        {
            if (string.IsNullOrWhiteSpace(newName))
            {
                return false;
            }

            lock (m_gate)
            {
                var device = m_devices.FirstOrDefault(d => d.CreatedByUser && d.Name == oldName);
                if (device is null || m_devices.Any(d => d.Name == newName))
                {
                    return false;
                }

                device.Name = newName;
                return true;
            }
        }

        public bool RemoveDeviceUserCreated(string name)
        {
            DanteDevice device;
            lock (m_gate)
            {
                device = m_devices.FirstOrDefault(d => d.CreatedByUser && d.Name == name);
                if (device is null)
                {
                    return false;
                }

                m_devices.Remove(device);
            }

            DanteDeviceRemoved?.Invoke(this, new ValueEventArgs<DanteDevice>(device));
            return true;
        }

        #endregion

        #region AES67 flows

        public bool AlreadyExistsAES67FlowName(string name)
        {
            lock (m_gate)
            {
                return m_flows.Any(f => f.Name == name);
            }
        }

        /// <summary>
        /// Names of the flows containing <paramref name="filter"/> (any case); all of them for a
        /// blank filter.
        /// </summary>
        public IEnumerable<string> GetAES67FlowsName(string filter)
        {
            return filterNames(AES67Flows.Select(f => f.Name), filter);
        }

        /// <summary>
        /// Adds an offline flow known by its name alone, e.g. the name a SAP announcement will carry.
        /// </summary>
        public AES67Flow AddOfflineAES67Flow(string name)
        {
            return AddOfflineAES67Flow(name, DEFAULT_OFFLINE_FLOW_CHANNELS, null);
        }

        /// <summary>
        /// Adds an offline flow with the given channel count, taking the stream settings of
        /// <paramref name="cloneFrom"/> when given.
        /// </summary>
        /// <returns>The new flow, or null when the name is blank or already taken.</returns>
        public AES67Flow AddOfflineAES67Flow(string name, uint channels, AES67Flow cloneFrom = null)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return addFlow(new AES67Flow(name, true, channels, cloneFrom), out _);
        }

        /// <summary>
        /// Adds a flow described by SDP text.
        /// </summary>
        public bool AddRawAes67Flow(string sdp, out string error)
        {
            if (!SdpData.TryParse(sdp, out var data, out error))
            {
                return false;
            }

            return addFlow(new AES67Flow(sdp, data), out error) is not null;
        }

        /// <summary>
        /// Adds a Dolby flow made of groups of <see cref="DolbyAes67Flow.CHANNELS_GROUP_CHANNELS_NUM"/> channels.
        /// </summary>
        public bool AddDolbyAes67Flow(DolbyFlowCreation creation, out string error)
        {
            if (creation.Channels is not { Length: > 0 })
            {
                error = "no channel group";
                return false;
            }

            return addFlow(new DolbyAes67Flow(creation), out error) is not null;
        }

        private AES67Flow addFlow(AES67Flow flow, out string error)
        {
            lock (m_gate)
            {
                if (m_flows.Any(f => f.Name == flow.Name))
                {
                    error = $"a flow named '{flow.Name}' already exists";
                    return null;
                }

                m_flows.Add(flow);
            }

            error = null;
            AES67FlowAdded?.Invoke(this, new ValueEventArgs<AES67Flow>(flow));
            return flow;
        }

        public bool RenameUserCreatedAES67Flow(string oldName, string newName)
        {
            if (string.IsNullOrWhiteSpace(newName))
            {
                return false;
            }

            lock (m_gate)
            {
                var flow = m_flows.FirstOrDefault(f => f.CreatedByUser && f.Name == oldName);
                if (flow is null || m_flows.Any(f => f.Name == newName))
                {
                    return false;
                }

                flow.Name = newName;
                flow.ToDanteDevice().Name = newName;
                return true;
            }
        }

        public bool RemoveAES67FlowUserCreated(string name)
        {
            AES67Flow flow;
            lock (m_gate)
            {
                flow = m_flows.FirstOrDefault(f => f.CreatedByUser && f.Name == name);
                if (flow is null)
                {
                    return false;
                }

                m_flows.Remove(flow);
            }

            AES67FlowRemoved?.Invoke(this, new ValueEventArgs<AES67Flow>(flow));
            return true;
        }

        /// <summary>
        /// Drops the last <paramref name="count"/> channels of a flow: the flow is replaced by a copy
        /// with fewer channels, so listeners see it removed and added again. Flows described by SDP
        /// or Dolby groups keep their channels.
        /// </summary>
        public bool ReduceAES67FlowChannels(string name, uint count)
        {
            AES67Flow flow;
            AES67Flow reduced;
            lock (m_gate)
            {
                flow = m_flows.FirstOrDefault(f => f.Name == name);
                if (flow is null || flow.IsRawDiscovered() || count == 0 || count > flow.Channels)
                {
                    return false;
                }

                reduced = new AES67Flow(flow.Name, flow.CreatedByUser, flow.Channels - count, flow);
                m_flows[m_flows.IndexOf(flow)] = reduced;
            }

            AES67FlowRemoved?.Invoke(this, new ValueEventArgs<AES67Flow>(flow));
            AES67FlowAdded?.Invoke(this, new ValueEventArgs<AES67Flow>(reduced));
            return true;
        }

        #endregion

        #region User-created export and import

        /// <summary>
        /// Removes every device and flow the user created.
        /// </summary>
        public void ClearAllUserCreatedFlowsAndDevices()
        {
            foreach (var flow in AES67Flows.Where(f => f.CreatedByUser))
            {
                RemoveAES67FlowUserCreated(flow.Name);
            }

            foreach (var device in Devices.Where(d => d.CreatedByUser))
            {
                RemoveDeviceUserCreated(device.Name);
            }
        }

        /// <summary>
        /// Writes the user-created devices and flows, one a line: tab-separated fields after an
        /// entry tag. SDP text, which spans lines, is stored as Base64.
        /// </summary>
        public bool ExportUserCreatedToFile(StringBuilder output)
        {
            foreach (var flow in AES67Flows.Where(f => f.CreatedByUser))
            {
                output.AppendLine(flow switch
                {
                    DolbyAes67Flow dolby => join(DOLBY_FLOW_ENTRY, dolby.Name, dolby.CreationData.MulticastIp,
                        string.Join(",", dolby.CreationData.Channels.Select(g => $"{g.Offset}:{g.Port}"))),
                    { RawSdp: not null } => join(SDP_FLOW_ENTRY, Convert.ToBase64String(Encoding.UTF8.GetBytes(flow.RawSdp))),
                    _ => join(FLOW_ENTRY, flow.Name, flow.Channels.ToString()),
                });
            }

            foreach (var device in Devices.Where(d => d.CreatedByUser))
            {
                output.AppendLine(join(DEVICE_ENTRY, new[] { device.Name }.Concat(device.TxChannels.Select(c => c.Label)).ToArray()));
            }

            return true;
        }

        public bool ExportUserCreatedToFile(string filePath)
        {
            var output = new StringBuilder();
            try
            {
                return ExportUserCreatedToFile(output) && writeAll(filePath, output.ToString());
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                WrapperTrace.Error($"Export of user-created devices to {filePath} failed: {e.Message}");
                return false;
            }
        }

        private static bool writeAll(string filePath, string text)
        {
            File.WriteAllText(filePath, text);
            return true;
        }

        public bool ImportUserCreatedFromFile(string filePath)
        {
            try
            {
                return ImportUserCreatedFromFile(File.ReadAllLines(filePath));
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                WrapperTrace.Error($"Import of user-created devices from {filePath} failed: {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Adds the devices and flows written by <see cref="ExportUserCreatedToFile(StringBuilder)"/>.
        /// Names already present are kept as they are. Lines that cannot be read are skipped.
        /// </summary>
        /// <returns>False when any line could not be read.</returns>
        public bool ImportUserCreatedFromFile(string[] lines)
        {
            var success = true;
            foreach (var line in lines.Where(l => !string.IsNullOrWhiteSpace(l)))
            {
                if (!tryImportLine(line.Split(FIELD_SEPARATOR)))
                {
                    WrapperTrace.Warning($"Unreadable user-created Dante entry: {line}");
                    success = false;
                }
            }

            return success;
        }

        private bool tryImportLine(string[] fields)
        {
            try
            {
                return importLine(fields);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private bool importLine(string[] fields)
        {
            switch (fields[0])
            {
                case DEVICE_ENTRY when fields.Length >= 2:
                    var device = AddOfflineDevice(fields[1]) ?? Devices.FirstOrDefault(d => d.Name == fields[1]);
                    if (device is null)
                    {
                        return false;
                    }

                    if (device.CreatedByUser && !device.IsReachable)
                    {
                        foreach (var label in fields.Skip(2))
                        {
                            device.AddOfflineDeviceTxChannel(label);
                        }
                    }

                    return true;
                case FLOW_ENTRY when fields.Length == 3 && uint.TryParse(fields[2], out var channels):
                    return AddOfflineAES67Flow(fields[1], channels) is not null || AlreadyExistsAES67FlowName(fields[1]);
                case SDP_FLOW_ENTRY when fields.Length == 2:
                    var sdp = Encoding.UTF8.GetString(Convert.FromBase64String(fields[1]));
                    return SdpData.TryParse(sdp, out var data, out _)
                        && (AlreadyExistsAES67FlowName(data.FlowName) || AddRawAes67Flow(sdp, out _));
                case DOLBY_FLOW_ENTRY when fields.Length == 4:
                    var groups = new List<DolbyFlowCreation.ChannelGroup>();
                    foreach (var group in fields[3].Split(','))
                    {
                        var parts = group.Split(':');
                        if (parts.Length != 2 || !uint.TryParse(parts[0], out var offset) || !uint.TryParse(parts[1], out var port))
                        {
                            return false;
                        }

                        groups.Add(new DolbyFlowCreation.ChannelGroup(offset, port));
                    }

                    var creation = new DolbyFlowCreation(fields[1], fields[2], groups.ToArray());
                    var name = string.IsNullOrWhiteSpace(creation.Name) ? creation.MulticastIp : creation.Name;
                    return AlreadyExistsAES67FlowName(name) || AddDolbyAes67Flow(creation, out _);
                default:
                    return false;
            }
        }

        private static string join(string tag, params string[] fields)
        {
            return tag + FIELD_SEPARATOR + string.Join(FIELD_SEPARATOR, fields);
        }

        #endregion

        private static IEnumerable<string> filterNames(IEnumerable<string> names, string filter)
        {
            return string.IsNullOrWhiteSpace(filter)
                ? names.ToList()
                : names.Where(n => n.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
    }
}
