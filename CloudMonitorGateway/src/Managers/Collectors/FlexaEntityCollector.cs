/*
 * Polls one networked amplifier entity and turns its replies into cloud update and metrics
 * records. The Create*Command overrides choose, per ModelOsType, which init, poll and meter
 * commands are sent: Flexa and Unica get login wrapping, and only Nota and Mezzo get meter reads.
 * HandleOperation routes each reply. Key values are merged into m_readKeys, and meter readings are
 * folded into sticky per-channel peak bitmasks and running metrics while the last readings are
 * kept. Collect and CollectMetrics take what has accumulated, reset it to null so the next
 * interval starts empty, and build the outgoing records from it and the latest key values.
 */
using CloudMonitorGateway.Helpers;
using CloudMonitorGateway.Model;
using CloudMonitorGateway.Model.Data;
using Newtonsoft.Json;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CloudMonitorGateway.Managers.Collectors
{
	public class FlexaEntityCollector : BaseEntityCollector
	{
		/// <summary>
		/// Any of the eight linear gain reduction factors read below this value counts as limiting
		/// for that channel in updateFastMeterPeaks.
		/// </summary>
		private const double LINEAR_GAIN_REDUCTION_LIMIT = 0.99;

		/// <summary>
		/// Metrics arrays always have this many slots, whatever the model's channel count; channels
		/// at or beyond index 8 never reach the metrics.
		/// </summary>
		private const int METRICS_CHANNEL_COUNT = 8;

		/// <summary>
		/// Shared by every collector instance and keyed by model, so each model's key list is built
		/// once per process.
		/// </summary>
		private static readonly ThreadSafeDictionary<ModelInfo, string[]> m_keysCache = new ThreadSafeDictionary<ModelInfo, string[]>();

		/// <summary>
		/// Latest value seen for each polled key. Entries are overwritten on each GetValueOperation
		/// and never removed, so a key missing from one reply keeps its older value.
		/// </summary>
		private readonly ThreadSafeDictionary<string, object> m_readKeys;

		/// <summary>
		/// Running per-interval metrics; null until the first fast reading after CollectMetrics
		/// last took and reset it.
		/// </summary>
		private fastMetricsData m_fastMetricsData;

		/// <summary>
		/// Fast-meter fault bitmasks since the last Collect, with bit i for output channel i; null
		/// until a fast reading arrives.
		/// </summary>
		private fastMetersPeaks m_fastPeaks;

		private GetDanteInfoOperation m_lastDanteInfo;

		/// <summary>
		/// Guid.Empty means no DMD project has been found yet; updateDMDInfo only ever replaces it
		/// with a found id.
		/// </summary>
		private Guid m_lastDMDProjectId;

		private ReadingsMetersOperation m_lastFastMeter;

		private ReadingsSlowOperation m_lastSlowMeter;

		private readKeyPeaks m_readPeaks;

		private slowMetricsData m_slowMetricsData;

		private slowMetersPeaks m_slowPeaks;

		/// <summary>
		/// Any of the interval arguments left at -1 is passed through to the base collector
		/// unchanged.
		/// </summary>
		public FlexaEntityCollector(EntityCollectorsManager manager, SystemManager systemManager, RemoteEntity entity, CommunicationManager communication, ModelInfo modelInfo, int pollingInterval = -1, int fastMeterInterval = -1, int slowMeterInterval = -1)
			: base(manager, systemManager, entity, communication, modelInfo, pollingInterval, fastMeterInterval, slowMeterInterval)
		{
			// Stays empty until the first GetValueOperation; Collect returns null while it is
			// empty.
			m_readKeys = new ThreadSafeDictionary<string, object>();
			m_lastDMDProjectId = Guid.Empty;
		}

		private FlexaAnyCommand createCloudControlledByGatewayCommand()
		{
			// Reports how long, in seconds, the cloud should treat the gateway as in control: one
			// polling interval plus 15. For example, a 30000 ms interval sends 45. With no cloud
			// connection it sends 0 instead.
			int value = base.PollingInterval / 1000 + 15;
			if (!base.SystemManager.GetCloudConnectionStatus())
			{
				value = 0;
			}
			return new FlexaAnyCommand("CloudConnected", value);
		}

		/// <summary>
		/// Builds the ordered list of keys one poll reads. For every input it adds 6 keys, for
		/// every output 7, then 2 global keys, then 2 per input-output matrix node. A 4-in, 4-out
		/// model gives 24 + 28 + 2 + 32 = 86 keys.
		/// </summary>
		private static string[] getKeysToPoll(ModelInfo modelInfo)
		{
			// Fast path without the lock; a model is only added once its full array is built.
			if (m_keysCache.TryGetValue(modelInfo, out var value))
			{
				return value;
			}
			using UpgradeableReadLockToken upgradeableReadLockToken = m_keysCache.Lock.CreateUpgradeableReadToken();
			upgradeableReadLockToken.Acquire();
			// Checked again under the lock, because another collector may have built the same
			// model's list while this one waited.
			if (m_keysCache.TryGetValue(modelInfo, out value))
			{
				return value;
			}
			List<string> keys = new List<string>();
			for (int i = 0; i < modelInfo.InChannels; i++)
			{
				// Each input has four source selector slots, numbered 0 to 3.
				for (int j = 0; j < 4; j++)
				{
					keys.Add($"flexa.inputsource.{i}.sourceselector.sources.{j}.source");
				}
				keys.Add($"flexa.inputsource.{i}.sourceselector.manualsource");
				keys.Add($"flexa.inputsource.{i}.sourceselector.pilottone.enable");
			}
			for (int wayIndex = 0; wayIndex < modelInfo.OutChannels; wayIndex++)
			{
				keys.Add($"flexa.ways.{wayIndex}.name");
				keys.Add($"flexa.ways.{wayIndex}.isbridgeenabled");
				keys.Add($"flexa.internalrouting.speaker.{wayIndex}.brandname");
				keys.Add($"flexa.internalrouting.speaker.{wayIndex}.familyname");
				keys.Add($"flexa.internalrouting.speaker.{wayIndex}.modelname");
				keys.Add($"flexa.internalrouting.speaker.{wayIndex}.applicationname");
				keys.Add($"flexa.ways.{wayIndex}.mute.mute");
			}
			keys.Add("flexa.name");
			keys.Add("flexa.internalrouting.configuration");
			for (int inputIndex = 0; inputIndex < modelInfo.InChannels; inputIndex++)
			{
				for (int wayIndex = 0; wayIndex < modelInfo.OutChannels; wayIndex++)
				{
					keys.Add($"flexa.inputmatrix.matrixnode.{inputIndex}.{wayIndex}.gain");
					keys.Add($"flexa.inputmatrix.matrixnode.{inputIndex}.{wayIndex}.mute");
				}
			}
			value = keys.ToArray();
			m_keysCache[modelInfo] = value;
			return value;
		}

		private async Task updateDMDInfo()
		{
			// A null result leaves the previous id in place, so a transient lookup failure does
			// not clear DMDActive in Collect.
			Guid? dMDProjectId = await DMDHelper.GetDMDProjectId(base.Entity);
			if (dMDProjectId.HasValue)
			{
				m_lastDMDProjectId = dMDProjectId.Value;
			}
		}

		/// <summary>
		/// Sets channel bits in the damping and limiting masks; bits are only ever set here, and
		/// they clear only when Collect discards the whole object.
		/// </summary>
		private void updateFastMeterPeaks(ReadingsMetersOperation fastMeter)
		{
			fastMetersPeaks fastMetersPeaks = m_fastPeaks ?? (m_fastPeaks = new fastMetersPeaks());
			for (int i = 0; i < base.ModelInfo.OutChannels; i++)
			{
				// A channel the reading does not report is treated as having no damping or
				// limiting problem.
				ReadingsMetersOperation.OutputProcessValue outputProcessValue = ((fastMeter.OutputProcess.Count > i) ? fastMeter.OutputProcess[i] : null);
				if (outputProcessValue?.IsDampingUnstable == true)
				{
					fastMetersPeaks.DampingCH = fastMetersPeaks.DampingCH.WithBit(i, value: true);
				}
				if (outputProcessValue != null && (outputProcessValue.UserGainReductionVoltageLimiterRms < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionVoltageLimiterPeak < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionThermalLimiter < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionCurrentClamp < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionVoltageClampLimiter < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionCurrentLimiterRms < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionPowerLimiter < LINEAR_GAIN_REDUCTION_LIMIT || outputProcessValue.UserGainReductionClipLimiter < LINEAR_GAIN_REDUCTION_LIMIT))
				{
					fastMetersPeaks.LimitingCH = fastMetersPeaks.LimitingCH.WithBit(i, value: true);
				}
			}
		}

		/// <summary>
		/// Counter counts the fast readings folded in since the last CollectMetrics.
		/// </summary>
		private void updateFastMetricsData(ReadingsMetersOperation fastMeter)
		{
			fastMetricsData fastMetricsData = m_fastMetricsData ?? (m_fastMetricsData = new fastMetricsData());
			fastMetricsData.Counter++;
			for (int i = 0; i < METRICS_CHANNEL_COUNT; i++)
			{
				if (i >= base.ModelInfo.OutChannels || i >= fastMeter.OutputProcess.Count)
				{
					continue;
				}
				// Channels missing from OutputProcess are skipped, as in
				// updateFastMeterPeaks.
				double headroomDb = ConversionHelper.LinearToDbFormula.Apply(fastMeter.OutputProcess[i].Headroom);
				// Keeps the smallest headroom in dB seen this interval. For example, readings of
				// -6 dB and then -3 dB leave -6.
				if (!fastMetricsData.Headroom[i].HasValue || headroomDb < fastMetricsData.Headroom[i])
				{
					fastMetricsData.Headroom[i] = headroomDb;
				}
			}
		}

		private void updateReadKeysPeaks(GetValueOperation readKeys)
		{
			readKeyPeaks readKeyPeaks = m_readPeaks ?? (m_readPeaks = new readKeyPeaks());
			for (int i = 0; i < base.ModelInfo.OutChannels; i++)
			{
				if (readKeys.Values.TryGetValue($"flexa.ways.{i}.mute.mute", out bool value) && value)
				{
					readKeyPeaks.MuteCH = readKeyPeaks.MuteCH.WithBit(i, value: true);
				}
			}
		}

		/// <summary>
		/// Folds one slow reading into the sticky device and per-channel fault state; every flag
		/// here can only rise until Collect discards the object.
		/// </summary>
		private void updateSlowMeterPeaks(ReadingsSlowOperation slowMeter)
		{
			slowMetersPeaks slowMetersPeaks = m_slowPeaks ?? (m_slowPeaks = new slowMetersPeaks());
			if (slowMeter.IsStandbyActive == true)
			{
				slowMetersPeaks.Standby = true;
			}
			// A null fan status counts as the default status; any other fan status, or a mains
			// short circuit, marks a hardware fault.
			if (slowMeter.AlarmStatus.GenericHwFault || slowMeter.AlarmStatus.GlobalAd || slowMeter.AlarmStatus.GlobalDa || slowMeter.AlarmStatus.VAuxAlarmStatus || slowMeter.AlarmStatus.Fan || slowMeter.Ali.FanStatus.GetValueOrDefault() != default(FanStatus) || slowMeter.Ali.MainsStatus == MainsStatus.ShortCircuit)
			{
				slowMetersPeaks.HwFault = true;
			}
			// Maps the mains status to code 1, 2 or 3, which Collect turns into fault constants; 0
			// means no mains problem. For any other status, the main phases alarm alone gives 2.
			int mainsCode = slowMeter.Ali.MainsStatus switch
			{
				MainsStatus.InputVoltageTooLow => 2, 
				MainsStatus.InputVoltageTooHigh => 1, 
				MainsStatus.Error => 1, 
				MainsStatus.ShortCircuit => 1, 
				MainsStatus.Disabled => 1, 
				MainsStatus.InputFreqOutOfRange => 3, 
				_ => slowMeter.AlarmStatus.PowerSupplyMainPhases ? 2 : 0, 
			};
			// Keeps the smallest non-zero code seen, so 1 outranks 2 and 3. For example, readings
			// giving 2 and then 1 store 1, and a later 3 leaves it at 1.
			if (mainsCode != 0 && (slowMetersPeaks.Mains == 0 || slowMetersPeaks.Mains > mainsCode))
			{
				slowMetersPeaks.Mains = mainsCode;
			}
			// Only the first OutChannels channel statuses are checked. The over-temperature
			// conditions are tested before the high-temperature ones, so an over-temperature
			// condition gives TEMP_OVER even when a high one is also present.
			int temperatureLevel = (slowMeter.AlarmStatus.HighOverTemperature || slowMeter.AlarmStatus.DigiTempStatus || slowMeter.AlarmStatus.PsTempAlarmStatus || slowMeter.Ali.PowerSupplyStatus == PowerSupplyStatus.Disabled || slowMeter.MuteCodes.Any((MuteCode x) => x.HasFlag(MuteCode.MUTE_CODE_POWER_SUPPLY_OVER_TEMP)) || slowMeter.ChannelAlarmStatuses.Take(base.ModelInfo.OutChannels).Any((ReadingsSlowOperation.ChannelAlarmStatus x) => x.Temp || x.ProtectionThermalLimiting == true)) ? DeviceFaultsData.TEMP_OVER : ((slowMeter.AlarmStatus.ModerateOverTemperature || slowMeter.ChannelAlarmStatuses.Take(base.ModelInfo.OutChannels).Any((ReadingsSlowOperation.ChannelAlarmStatus x) => x.SoaThermal)) ? DeviceFaultsData.TEMP_HIGH : DeviceFaultsData.TEMP_NORMAL);
			// Keeps the numerically larger of the stored and new levels across the interval.
			if (temperatureLevel > slowMetersPeaks.Temperature)
			{
				slowMetersPeaks.Temperature = temperatureLevel;
			}
			for (int i = 0; i < base.ModelInfo.OutChannels; i++)
			{
				// Missing channel entries count as no alarm, and missing mute codes as NO_MUTE.
				ReadingsSlowOperation.ChannelAlarmStatus channelAlarmStatus = ((slowMeter.ChannelAlarmStatuses.Count > i) ? slowMeter.ChannelAlarmStatuses[i] : null);
				MuteCode muteCode = ((slowMeter.MuteCodes.Count > i) ? slowMeter.MuteCodes[i] : MuteCode.NO_MUTE);
				// A hardware fault on the channel is an auxiliary current or rail voltage alarm,
				// an unrecoverable protection, or any mute code bit within the mask.
				if (channelAlarmStatus?.IAux == true || channelAlarmStatus?.VRail == true || channelAlarmStatus?.ProtectionUnrecoverable == true || ((int)muteCode & 0x1E6EDF) != 0)
				{
					slowMetersPeaks.HwFaultCH = slowMetersPeaks.HwFaultCH.WithBit(i, value: true);
				}
				// Besides channel-level causes, several device-wide alarms flag protection on
				// every channel; the generic hardware fault is ignored for Unica models.
				bool hasChannelFault = channelAlarmStatus?.Other == true || muteCode != MuteCode.NO_MUTE || (base.ModelInfo.ModelOsType != ModelOsType.Unica && slowMeter.AlarmStatus.GenericHwFault) || channelAlarmStatus?.IAux == true || channelAlarmStatus?.VRail == true || slowMeter.AlarmStatus.GlobalAd || slowMeter.AlarmStatus.GlobalDa || slowMeter.AlarmStatus.VAuxAlarmStatus;
				bool hasMainsFault = slowMeter.Ali.MainsStatus == MainsStatus.InputVoltageTooHigh || slowMeter.Ali.MainsStatus == MainsStatus.Error || slowMeter.Ali.MainsStatus == MainsStatus.Disabled;
				bool hasPowerFault = channelAlarmStatus?.ProtectionUnrecoverable == true || channelAlarmStatus?.LowLoadProt == true || slowMeter.Ali.PowerSupplyStatus == PowerSupplyStatus.Disabled;
				bool hasFanFault = base.ModelInfo.ModelOsType != ModelOsType.Unica && (slowMeter.Ali.FanStatus == FanStatus.OverTemp || slowMeter.Ali.FanStatus == FanStatus.Faulty);
				if (hasChannelFault || hasMainsFault || hasPowerFault || hasFanFault)
				{
					slowMetersPeaks.ProtectionCH = slowMetersPeaks.ProtectionCH.WithBit(i, value: true);
				}
				// Any of the short circuit, pilot tone or nominal impedance problems below also
				// raises the channel's load alarm.
				bool hasLoadProblem = false;
				if (channelAlarmStatus?.LowLoadProt == true || muteCode.HasFlag(MuteCode.MUTE_CODE_NO_LOAD))
				{
					hasLoadProblem = true;
					slowMetersPeaks.ShortCircuitCH = slowMetersPeaks.ShortCircuitCH.WithBit(i, value: true);
				}
				ReadingsSlowOperation.OutputProcessValue outputProcessValue = ((slowMeter.OutputProcess.Count > i) ? slowMeter.OutputProcess[i] : null);
				// A pilot tone problem is a missing detection in either the RMS check or the
				// impedance RMS check.
				if (outputProcessValue != null && (!outputProcessValue.PilotToneDetectedRms || !outputProcessValue.PilotToneDetectedImpedanceRms))
				{
					hasLoadProblem = true;
					slowMetersPeaks.PilotToneCH = slowMetersPeaks.PilotToneCH.WithBit(i, value: true);
				}
				if (outputProcessValue != null && !outputProcessValue.DetectedNominalImpedanceRms)
				{
					hasLoadProblem = true;
					slowMetersPeaks.NominalImpedanceCH = slowMetersPeaks.NominalImpedanceCH.WithBit(i, value: true);
				}
				// Damping is taken from the fast peaks gathered since the last Collect, so it only
				// counts if a fast reading with damping arrived in the same interval; a null
				// m_fastPeaks counts as no damping.
				if (!hasLoadProblem && m_fastPeaks?.DampingCH.IsBitOn(i) != true && channelAlarmStatus?.GenericLoadAlarm != true)
				{
					continue;
				}
				slowMetersPeaks.LoadAlarmCH = slowMetersPeaks.LoadAlarmCH.WithBit(i, value: true);
			}
		}

		private void updateSlowMetricsData(ReadingsSlowOperation slowMeter)
		{
			slowMetricsData slowMetricsData = m_slowMetricsData ?? (m_slowMetricsData = new slowMetricsData());
			slowMetricsData.Counter++;
			for (int i = 0; i < METRICS_CHANNEL_COUNT; i++)
			{
				if (i < base.ModelInfo.OutChannels)
				{
					double? vMainsRms = slowMetricsData.VMainsRms[i];
					// Incremental mean over the interval: new = old + (x - old) / Counter. For
					// example, 230 then 232 V gives 230 + 2 / 2 = 231. Every channel slot holds
					// the same device-level mains voltage.
					slowMetricsData.VMainsRms[i] = ((!vMainsRms.HasValue) ? new double?(slowMeter.Ali.VMainsRms) : new double?(vMainsRms.GetValueOrDefault() + (slowMeter.Ali.VMainsRms - slowMetricsData.VMainsRms[i].GetValueOrDefault()) / slowMetricsData.Counter));
				}
			}
		}

		/// <summary>
		/// Only Nota and Mezzo models get a fast meter command; every other type gets null.
		/// </summary>
		protected override Command CreateFastMeterCommand()
		{
			switch (base.ModelInfo.ModelOsType)
			{
			case ModelOsType.Nota:
			case ModelOsType.Mezzo:
			{
				return new ReadFastMetersCommand();
			}
			default:
				return null;
			}
		}

		/// <summary>
		/// Reads the MAC address; HandleOperation stores a GetMacAddressOperation's address on the
		/// entity. Flexa and Unica need a login first, Nota and Mezzo send the read directly, and
		/// unknown types get null.
		/// </summary>
		protected override Command CreateInitializationCommand()
		{
			GetValuesCommand getValuesCommand = new GetValuesCommand("flexa.macaddress");
			AggregatedCommand aggregatedCommand = new AggregatedCommand(getValuesCommand);
			return base.ModelInfo.ModelOsType switch
			{
				ModelOsType.Flexa => new LoginConditionedCommand(new LoginCommand("<username>", "<password>", base.Entity.DiscoveryString) { NoLock = true }, aggregatedCommand), 
				ModelOsType.Unica => new LoginConditionedCommand(new LoginCommand("<username>", "<password>", base.Entity.DiscoveryString) { NoLock = true }, aggregatedCommand), 
				ModelOsType.Nota => aggregatedCommand, 
				ModelOsType.Mezzo => aggregatedCommand, 
				_ => null, 
			};
		}

		/// <summary>
		/// Every poll reads the model's cached key list and Dante info. Unica also first sends the
		/// cloud-connected value from createCloudControlledByGatewayCommand. Nota and Mezzo send
		/// the Dante request before the key read, without a login.
		/// </summary>
		protected override Command CreatePollCommand(ModelInfo modelInfo, RemoteEntity entity)
		{
			string[] keys = getKeysToPoll(modelInfo);
			return modelInfo.ModelOsType switch
			{
				ModelOsType.Unica => new LoginConditionedCommand(new LoginCommand("<username>", "<password>", entity.DiscoveryString) { NoLock = true }, new AggregatedCommand(createCloudControlledByGatewayCommand(), new GetValuesCommand(keys), new GetDanteInfoCommand((DanteParams)192))), 
				ModelOsType.Flexa => new LoginConditionedCommand(new LoginCommand("<username>", "<password>", entity.DiscoveryString) { NoLock = true }, new AggregatedCommand(new GetValuesCommand(keys), new GetDanteInfoCommand((DanteParams)192))), 
				ModelOsType.Nota => new AggregatedCommand(new GetDanteInfoCommand((DanteParams)192), new GetValuesCommand(keys)), 
				ModelOsType.Mezzo => new AggregatedCommand(new GetDanteInfoCommand((DanteParams)192), new GetValuesCommand(keys)), 
				_ => null, 
			};
		}

		protected override Command CreateSlowMeterCommand()
		{
			switch (base.ModelInfo.ModelOsType)
			{
			case ModelOsType.Nota:
			case ModelOsType.Mezzo:
			{
				return new ReadSlowMetersCommand();
			}
			default:
				return null;
			}
		}

		/// <summary>
		/// Operations not matched here, including null, go to the base handler.
		/// </summary>
		protected override void HandleOperation(Operation operation)
		{
			switch (operation)
			{
			case GetMacAddressOperation getMacAddressOperation:
				LogManager.WriteInformation("Received MacAddress " + getMacAddressOperation.MacAddress + " for entity " + base.Entity.GetLogDetails());
				base.Entity.MacAddress = getMacAddressOperation.MacAddress;
				break;
			case ReadingsMetersOperation fastMeter:
				// Peaks are updated before the reading is stored, so m_lastFastMeter always holds
				// a reading whose bits are already in the current masks.
				updateFastMeterPeaks(fastMeter);
				updateFastMetricsData(fastMeter);
				m_lastFastMeter = fastMeter;
				break;
			case ReadingsSlowOperation slowMeter:
				updateSlowMeterPeaks(slowMeter);
				updateSlowMetricsData(slowMeter);
				m_lastSlowMeter = slowMeter;
				break;
			case GetValueOperation readKeys:
				// Mute bits come from this reply only, and m_readKeys is then updated with every
				// returned key.
				updateReadKeysPeaks(readKeys);
				{
					foreach (var (key, value) in readKeys.Values)
					{
						m_readKeys[key] = value;
					}
					break;
				}
			case GetDanteInfoOperation lastDanteInfo:
				m_lastDanteInfo = lastDanteInfo;
				break;
			default:
				base.HandleOperation(operation);
				break;
			}
		}

		protected override void OnPolling()
		{
			// Blocks the polling thread until the DMD lookup finishes, so the project id is
			// current before the next poll's results are collected.
			updateDMDInfo().GetAwaiter().GetResult();
		}

		/// <summary>
		/// The device's update since the previous one: its identity and read keys, the fault peaks
		/// seen since then (handed out and reset, as the metrics are) and the last meter readings.
		/// Null while the device is offline or nothing has been polled yet.
		/// </summary>
		public override BaseAmpUpdateData Collect()
		{
			// Peaks are left untouched when this returns null, so they carry over to the next
			// successful Collect.
			if (!base.Entity.IsConnected || m_readKeys.Count == 0)
			{
				return null;
			}
			// Takes the current peak objects and clears the fields, so readings handled after this
			// point start a new interval. An absent object yields an all-clear default.
			fastMetersPeaks fastPeaks = m_fastPeaks ?? new fastMetersPeaks();
			slowMetersPeaks slowPeaks = m_slowPeaks ?? new slowMetersPeaks();
			readKeyPeaks readPeaks = m_readPeaks ?? new readKeyPeaks();
			m_fastPeaks = null;
			m_slowPeaks = null;
			m_readPeaks = null;
			int outChannels = base.ModelInfo.OutChannels;
			// On a miss, name is whatever TryGetValueAndConvert leaves in it; the same holds for
			// every key read below.
			m_readKeys.TryGetValueAndConvert("flexa.name", out string name);
			// The project id falls back from the DMD project to the entity's own project, and then
			// to the system-wide project.
			DeviceInfoData info = new DeviceInfoData(base.Entity.UniqueId, base.Entity.SerialNumber, base.ModelInfo.Id)
			{
				Name = name,
				FirmwareVersion = base.Entity.FirmwareVersionString,
				EasySwapId = base.Entity.EasySwapId,
				ProjectId = ((m_lastDMDProjectId != Guid.Empty) ? m_lastDMDProjectId.ToString() : ((base.Entity.UniversoProjectId == Guid.Empty) ? base.SystemManager.GetProjectId() : base.Entity.UniversoProjectId.ToString())),
				Standby = slowPeaks.Standby,
				AllOutputsMuted = outChannels > 0 && Enumerable.Range(0, outChannels).All((int i) => readPeaks.MuteCH.IsBitOn(i)),
				TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
			};
			// The slow meters' mains codes 1, 2 and 3 are the faults' MAINS_FAULT, MAINS_WARNING
			// and MAINS_OUT_OF_RANGE; the temperature levels are the TEMP codes as they are.
			DeviceFaultsData faults = new DeviceFaultsData
			{
				DampingCH = fastPeaks.DampingCH,
				LimitingCH = fastPeaks.LimitingCH,
				HWFault = (uint)(slowPeaks.HwFault ? 1 : 0),
				HWFaultCH = slowPeaks.HwFaultCH,
				LoadAlarmCH = slowPeaks.LoadAlarmCH,
				Mains = slowPeaks.Mains switch
				{
					1 => DeviceFaultsData.MAINS_FAULT,
					2 => DeviceFaultsData.MAINS_WARNING,
					3 => DeviceFaultsData.MAINS_OUT_OF_RANGE,
					_ => DeviceFaultsData.MAINS_OK
				},
				NominalImpedanceCH = slowPeaks.NominalImpedanceCH,
				PilotToneCH = slowPeaks.PilotToneCH,
				ProtectionCH = slowPeaks.ProtectionCH,
				ShortCircuitCH = slowPeaks.ShortCircuitCH,
				Temp = slowPeaks.Temperature,
				LastCommandFailed = base.LastCloudCommandFailed
			};
			// Runs after the initializer has set every fault field.
			faults.UpdateCrc();
			EntityData data = new EntityData(info, faults)
			{
				DMDActive = (m_lastDMDProjectId != Guid.Empty)
			};
			data.Network.Mode = EntityData.NetworkData.UNKNOWN;
			data.Network.Interfaces.Add(new EntityData.NetworkDataInterface
			{
				Ip = base.Entity.CommunicationAddress?.ToString(),
				Mac = base.Entity.MacAddress
			});
			// Per-output lists are filled in channel order, so index i in each list is output i.
			// Meter values are 0.0 if no fast reading exists or it lacks that channel.
			for (int i = 0; i < outChannels; i++)
			{
				m_readKeys.TryGetValueAndConvert($"flexa.ways.{i}.name", out string wayName);
				m_readKeys.TryGetValueAndConvert($"flexa.ways.{i}.isbridgeenabled", out bool bridged);
				data.Outputs.WayName.Add(wayName);
				data.Outputs.IsBridged.Add(bridged);
				ReadingsMetersOperation.OutputProcessValue output = ((m_lastFastMeter != null && m_lastFastMeter.OutputProcess.Count > i) ? m_lastFastMeter.OutputProcess[i] : null);
				data.Outputs.Peak.Add(output?.Peak ?? 0.0);
				data.Outputs.Rms.Add(output?.Rms ?? 0.0);
				data.Outputs.IPeak.Add(output?.IPeak ?? 0.0);
				data.Outputs.IRms.Add(output?.IRms ?? 0.0);
				m_readKeys.TryGetValueAndConvert($"flexa.internalrouting.speaker.{i}.brandname", out string brand);
				m_readKeys.TryGetValueAndConvert($"flexa.internalrouting.speaker.{i}.familyname", out string family);
				m_readKeys.TryGetValueAndConvert($"flexa.internalrouting.speaker.{i}.modelname", out string model);
				m_readKeys.TryGetValueAndConvert($"flexa.internalrouting.speaker.{i}.applicationname", out string application);
				data.Speakers.Brand.Add(brand);
				data.Speakers.Family.Add(family);
				data.Speakers.Model.Add(model);
				data.Speakers.Application.Add(application);
			}
			// Each input contributes one matrix node row holding one gain and one mute per output,
			// in output order.
			for (int j = 0; j < base.ModelInfo.InChannels; j++)
			{
				m_readKeys.TryGetValueAndConvert($"flexa.inputsource.{j}.sourceselector.manualsource", out int source);
				data.Inputs.ActiveSource.Add(source);
				ReadingsMetersOperation.InputMatrixValue input = ((m_lastFastMeter != null && m_lastFastMeter.InputMatrix.Count > j) ? m_lastFastMeter.InputMatrix[j] : null);
				data.Inputs.Peak.Add(input?.Peak ?? 0.0);
				data.Inputs.Rms.Add(input?.Rms ?? 0.0);
				EntityData.MatrixData.NodeData node = new EntityData.MatrixData.NodeData();
				for (int k = 0; k < outChannels; k++)
				{
					m_readKeys.TryGetValueAndConvert($"flexa.inputmatrix.matrixnode.{j}.{k}.gain", out double gain);
					m_readKeys.TryGetValueAndConvert($"flexa.inputmatrix.matrixnode.{j}.{k}.mute", out bool mute);
					node.Gain.Add(gain);
					node.Mute.Add(mute);
				}
				data.InputMatrix.Nodes.Add(node);
			}
			// The routing configuration is the list of way indices, written as numbers separated
			// by spaces.
			if (m_readKeys.TryGetValueAndConvert("flexa.internalrouting.configuration", out string configuration) && configuration != null)
			{
				// For example, "0 1 3" gives [0, 1, 3]; tokens that are not integers are dropped
				// and extra spaces are ignored.
				foreach (string item in configuration.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					if (int.TryParse(item, out int way))
					{
						data.RoutingConfiguration.Add(way);
					}
				}
			}
			// Mains values stay at their defaults when no slow reading has ever arrived.
			ReadingsSlowOperation slowMeter = m_lastSlowMeter;
			if (slowMeter != null)
			{
				data.Mains.VMainsRms = slowMeter.Ali.VMainsRms;
				data.Mains.VMainsPeak = slowMeter.Ali.VMainsPeak;
				data.Mains.IMainsRms = slowMeter.Ali.IMainsRms;
				data.Mains.IMainsPeak = slowMeter.Ali.IMainsPeak;
			}
			return data;
		}

		/// <summary>
		/// Returns null, with a warning, until both a fast and a slow reading have arrived since
		/// the previous successful call; once both exist, the call hands them out and resets them.
		/// </summary>
		public override DeviceMetricsData CollectMetrics()
		{
			fastMetricsData fastMetricsData = m_fastMetricsData;
			slowMetricsData slowMetricsData = m_slowMetricsData;
			if (fastMetricsData == null || slowMetricsData == null || !base.Entity.IsConnected)
			{
				LogManager.WriteWarning($"Can't CollectMetrics data for entity {base.Entity.GetLogDetails()}\nfastMetricsData == null: {fastMetricsData == null}\nslowMetricsData == null: {slowMetricsData == null}\nEntity.IsConnected: {base.Entity.IsConnected}");
				return null;
			}
			m_fastMetricsData = null;
			m_slowMetricsData = null;
			DeviceMetricsData deviceMetricsData = new DeviceMetricsData
			{
				ModelId = base.ModelInfo.Id,
				Serial = base.Entity.SerialNumber,
				ChannelsCount = base.ModelInfo.OutChannels,
				ProjectId = ((base.Entity.UniversoProjectId == Guid.Empty) ? base.SystemManager.GetProjectId() : base.Entity.UniversoProjectId.ToString()),
				Metrics = new DeviceMetricsData.MetricsData
				{
					FW = base.Entity.FirmwareVersionString,
					Headroom = fastMetricsData.Headroom,
					Bridge = new short[METRICS_CHANNEL_COUNT]
				}
			};
			// Reads bridge flags for all eight slots; ways beyond the model's outputs are not
			// polled, so they take the missed-read value.
			for (int i = 0; i < METRICS_CHANNEL_COUNT; i++)
			{
				m_readKeys.TryGetValueAndConvert($"flexa.ways.{i}.isbridgeenabled", out bool value);
				deviceMetricsData.Metrics.Bridge[i] = (short)(value ? 1 : 0);
			}
			return deviceMetricsData;
		}

		/// <summary>
		/// Returns one flag per output, all false for types other than Flexa and Unica. Returns
		/// null if any needed key cannot be read.
		/// </summary>
		public override bool[] GetBridgeInformation()
		{
			bool[] bridged = new bool[base.ModelInfo.OutChannels];
			switch (base.ModelInfo.ModelOsType)
			{
			case ModelOsType.Flexa:
			case ModelOsType.Unica:
			{
				// Walks outputs in pairs: the even way's key sets the odd partner's flag, and the
				// even way itself stays false. For example, 4 outputs with way 0 bridged and way 2
				// not give [false, true, false, false].
				for (int i = 0; i < base.ModelInfo.OutChannels; i += 2)
				{
					string key = $"flexa.ways.{i}.isbridgeenabled";
					if (!m_readKeys.TryGetValueAndConvert(key, out bool value))
					{
						bool exists = m_readKeys.TryGetValue(key, out var rawValue);
						LogManager.WriteError($"Cannot read {key}. Exists: {exists}, Value: {rawValue}");
						return null;
					}
					bridged[i] = false;
					bridged[i + 1] = value;
				}
				break;
			}
			default:
				break;
			}
			return bridged;
		}

		/// <summary>
		/// Only Unica models support this; other types throw NotSupportedException before any state
		/// changes.
		/// </summary>
		public override void ReadDiagnostics(string uploadUrl, Dictionary<string, string> headers, int timeout)
		{
			if (base.ModelInfo.ModelOsType != ModelOsType.Unica)
			{
				throw new NotSupportedException();
			}
			string url = $"http://{base.Entity.CommunicationAddress}/cgi-bin/diagnostic";
			CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            // The flag is set before the background task starts and is cleared only in the task's
            // finally block, or in the outer catch if starting fails.
            base.ReadDiagnosticsInProgress = true;
			try
			{
				// Returns at once; download and upload run in the background. Their errors are
				// logged inside the delegate, and the outer catch only sees failures to start the
				// task.
				Task.Factory.StartNew(async delegate
				{
					try
					{
						Stream content = await HttpHelper.GetFileAsync(url);
						await HttpHelper.PostFileAsync(uploadUrl, content, headers, "file");
					}
					catch (Exception ex)
					{
						ex.LogAsError();
					}
					finally
					{
                        base.ReadDiagnosticsInProgress = false;
					}
				}, cancellationTokenSource.Token);
			}
			catch (Exception ex)
			{
                base.ReadDiagnosticsInProgress = false;
				ex.LogAsError();
			}
		}

		/// <summary>
		/// Flexa and Unica serve the log archive at different paths; other types throw
		/// NotSupportedException.
		/// </summary>
		public override void SendLogs(string uploadUrl, Dictionary<string, string> headers, int timeout)
		{
			string url;
			switch (base.ModelInfo.ModelOsType)
			{
			case ModelOsType.Flexa:
				url = $"http://{base.Entity.CommunicationAddress}/logarchive";
				break;
			case ModelOsType.Unica:
				url = $"http://{base.Entity.CommunicationAddress}/cgi-bin/logarchive";
				break;
			default:
				throw new NotSupportedException();
			}
			CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            base.SendLogsInProgress = true;
			try
			{
				// Same fire-and-forget pattern as ReadDiagnostics: the in-progress flag is cleared
				// in the delegate's finally block once the upload ends or fails.
				Task.Factory.StartNew(async delegate
				{
					try
					{
						Stream content = await HttpHelper.GetFileAsync(url);
						await HttpHelper.PostFileAsync(uploadUrl, content, headers, "file");
					}
					catch (Exception ex)
					{
						ex.LogAsError();
					}
					finally
					{
						base.SendLogsInProgress = false;
					}
				}, cancellationTokenSource.Token);
			}
			catch (Exception ex)
			{
                base.SendLogsInProgress = false;
				ex.LogAsError();
			}
		}

		public override bool SupportsApplySpeakerPreset()
		{
			return true;
		}

		public override bool SupportsReadDiagnostics()
		{
			if (!Version.TryParse(base.Entity.FirmwareVersionString, out var result))
			{
				return false;
			}
			return base.ModelInfo.ModelOsType == ModelOsType.Unica && result > Version.Parse("1.12.0.562");
		}

		public override bool SupportsSendLogs()
		{
			// An unparseable firmware version returns false even for Flexa, which otherwise always
			// supports sending logs.
			if (!Version.TryParse(base.Entity.FirmwareVersionString, out var firmwareVersion))
			{
				return false;
			}
			return base.ModelInfo.ModelOsType switch
			{
				ModelOsType.Flexa => true, 
				ModelOsType.Unica => firmwareVersion > Version.Parse("1.12.0.562"), 
				_ => false, 
			};
		}

		/// <summary>
		/// Bitmasks where bit i marks output channel i.
		/// </summary>
		private class fastMetersPeaks
		{
			public int DampingCH { get; set; }

			public int LimitingCH { get; set; }
		}

		private class fastMetricsData
		{
			[JsonIgnore]
			public int Counter { get; set; }

			/// <summary>
			/// One slot per metrics channel; a slot stays null for channels the model or reading
			/// lacks.
			/// </summary>
			public double?[] Headroom { get; } = new double?[METRICS_CHANNEL_COUNT];


			public double?[] IOutPeak { get; } = new double?[METRICS_CHANNEL_COUNT];


			public double?[] VOutPeak { get; } = new double?[METRICS_CHANNEL_COUNT];

		}

		/// <summary>
		/// Bit i is set if any key reply since the last Collect reported way i muted.
		/// </summary>
		private class readKeyPeaks
		{
			public int MuteCH { get; set; }
		}

		private class slowMetersPeaks
		{
			public bool HwFault { get; set; }

			public int HwFaultCH { get; set; }

			public int LoadAlarmCH { get; set; }

			/// <summary>
			/// Holds 0, meaning no mains problem, or the smallest code 1 to 3 seen this interval.
			/// </summary>
			public int Mains { get; set; }

			public int NominalImpedanceCH { get; set; }

			public int PilotToneCH { get; set; }

			public int ProtectionCH { get; set; }

			public int ShortCircuitCH { get; set; }

			public bool Standby { get; set; }

			public int Temperature { get; set; }
		}

		private class slowMetricsData
		{
			[JsonIgnore]
			public int Counter { get; set; }

			public int? LifeMin { get; set; }

			public int? UpTimeSec { get; set; }

			[JsonIgnore]
			public long CurrentMoment { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();


			public double?[] VMainsRms { get; } = new double?[METRICS_CHANNEL_COUNT];

		}
	}
}
