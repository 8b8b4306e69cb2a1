/*
 * Turns Mezzo protocol responses into operation objects. Each handler casts the incoming message
 * to its response type, reads typed values from the response's numbered data collections, and
 * yields one operation or a rejection report. Field positions inside a collection come from the
 * static memory map. Per-channel fields are found through the private offset helpers, which pass
 * the map area, the field and the channel count to FindOffset. Every handler is an iterator, so
 * nothing is read until the caller enumerates the returned sequence, and none of them reads the
 * entity or outgoing message arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Metadata = DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoMemoryMap;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network;
using DalroVio.Entities;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common.Flexa.Enums;

namespace DalroVio.Audio.Protocols.Mezzo.Handlers
{
	/// <summary>
	/// Handlers for incoming messages.
	/// </summary>
	internal static class IncomingMessageHandlers
	{
		/// <summary>
		/// Number of input channels. It bounds the per-input loops and is the channel count given
		/// to FindOffset for input-side fields.
		/// </summary>
		private const int CHANNELS_IN = 4;
		/// <summary>
		/// Number of output channels. It bounds the per-output loops and is the channel count given
		/// to FindOffset for output-side fields.
		/// </summary>
		private const int CHANNELS_OUT = 4;

		/// <summary>
		/// Finds the offset of the areaCurrent field inside areaOffset for one input channel, using
		/// CHANNELS_IN as the channel count.
		/// </summary>
		private static int getInChOffset(int channel, MemoryAreaDetailed areaOffset, MemoryAreaDetailed areaCurrent)
			=> getOffset(channel, areaOffset, areaCurrent, CHANNELS_IN);

		/// <summary>
		/// Shared by both channel helpers; the only difference between them is the channel count
		/// they pass.
		/// </summary>
		private static int getOffset(int channel, MemoryAreaDetailed areaOffset, MemoryAreaDetailed areaCurrent, int maxChannels)
			=> areaOffset.FindOffset(areaCurrent, channel, maxChannels);

		/// <summary>
		/// Channel-less overload, used for fields that occur once in an area, such as the alarm
		/// status and Ali readings.
		/// </summary>
		private static int getOffset(MemoryAreaDetailed areaOffset, MemoryAreaDetailed areaCurrent)
			=> areaOffset.FindOffset(areaCurrent);

		/// <summary>
		/// Finds the offset of a field for one output channel, using CHANNELS_OUT as the channel
		/// count.
		/// </summary>
		private static int getOutChOffset(int channel, MemoryAreaDetailed areaOffset, MemoryAreaDetailed areaCurrent)
			=> getOffset(channel, areaOffset, areaCurrent, CHANNELS_OUT);


		/// <summary>Handle the response of a discovery message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleDiscoveryInfoResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// This handler tests the type instead of casting. A response of another type therefore
			// ends the sequence empty instead of throwing.
			if (!(incomingMessage is DiscoveryInfoResponse response))
				yield break;

			// The last argument is passed as true for every discovery response handled here.
			yield return new UpdateDiscoveryInfoOperation(response.DiscoveryString, response.VendorString, response.SerialNumber, true);
		}

		/// <summary>Handle the response of a get autosetup result message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleGetAutoSetupResultResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// A direct cast, so a response of another type throws InvalidCastException. Because
			// this is an iterator, that happens only when the sequence is first enumerated.
			var response = (GetAutoSetupResultResponse)incomingMessage;

			// offset tracks the read position in collection 0. Object initializers run in written
			// order, and each call writes offset back through out for the next call to use, so
			// reordering these assignments would read fields from the wrong places. Sensitivity
			// alone is read from the start of collection 1.
			int offset = 0;
			yield return new GetAutoSetupResultOperation(response.Channel)
			{
				Sensitivity = (double)response.Collections[1].GetSingle(),
				ImpMeasChannelDone = response.Collections[0].GetInt32(offset, out offset),
				StateResult = (AutoSetupState)response.Collections[0].GetInt32(offset, out offset),
				Gain = (double)response.Collections[0].GetSingle(offset, out offset),
				HiPassFreq = (double)response.Collections[0].GetSingle(offset, out offset),
				HiPassSlope = response.Collections[0].GetInt32(offset, out offset),
				HiPassAlignment = (CrossoverFilterAlignment)response.Collections[0].GetInt32(offset, out offset),
				NominalImpedance = (double)response.Collections[0].GetSingle(offset, out offset),
				PeakLimiterThr = (double)response.Collections[0].GetSingle(offset, out offset),
				PeakLimiterAttack = (double)response.Collections[0].GetSingle(offset, out offset),
				PeakLimiterRelease = (double)response.Collections[0].GetSingle(offset, out offset),
				RmsLimiterThr = (double)response.Collections[0].GetSingle(offset, out offset),
				RmsLimiterAttack = (double)response.Collections[0].GetSingle(offset, out offset),
				RmsLimiterRelease = (double)response.Collections[0].GetSingle(offset, out offset),
			};
		}

		/// <summary>Handle the response of a read autosetup gain sens message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleReadAutosetupGainSensResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			var response = (ReadAutosetupGainSensResponse)incomingMessage;

			// Collection 0 carries the sensitivity and collection 1 the nominal gain, each read
			// from the start of its collection.
			var sensitivity = response.Collections[0].GetSingle();
			var nominalGain = response.Collections[1].GetSingle();

			yield return new ReadAutosetupGainSensOperation(response.Channel, sensitivity, nominalGain);
		}

		/// <summary>Handle the response of a fast meters message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// The operation is filled from three map areas and four collections, then yielded
			// once.
			var operation = new ReadingsMetersOperation();

			var response = (ReadFastMeterResponse)incomingMessage;

			// Each map area serves both as the base for the channel offset and as the owner of the
			// fields read. Collection 0 holds source selection, 1 the input matrix, 2 the ways
			// meters and 3 the autosetup flag.
			var waysArea = Metadata.Map.Readings.FastMeters.FastMeterWays;
			var inputMatrixArea = Metadata.Map.Readings.FastMeters.FastMeterInputMatrix;
			var sourceSelectionArea = Metadata.Map.Readings.FastMeters.FastMeterSourceSelection;
			// Adds one SourceSelectionValue per input channel in channel order, so a list index
			// equals its channel number.
			for (int ch = 0; ch < CHANNELS_IN; ch++)
			{
				var sss = new ReadingsMetersOperation.SourceSelectionValue();
				// Each of the four sources contributes peak, RMS, clip and presence, all located
				// by the same input-channel offset rule in collection 0.
				sss.FirstSource.Values.Peak = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource1.SourcePeak));
				sss.FirstSource.Values.Rms = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource1.SourceRms));
				sss.FirstSource.States.Clip = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource1.SourceClip));
				sss.FirstSource.States.Presence = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource1.SourcePresence));
				sss.SecondSource.Values.Peak = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource2.SourcePeak));
				sss.SecondSource.Values.Rms = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource2.SourceRms));
				sss.SecondSource.States.Clip = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource2.SourceClip));
				sss.SecondSource.States.Presence = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource2.SourcePresence));
				sss.ThirdSource.Values.Peak = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource3.SourcePeak));
				sss.ThirdSource.Values.Rms = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource3.SourceRms));
				sss.ThirdSource.States.Clip = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource3.SourceClip));
				sss.ThirdSource.States.Presence = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource3.SourcePresence));
				sss.FourthSource.Values.Peak = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource4.SourcePeak));
				sss.FourthSource.Values.Rms = (double)response.Collections[0].GetSingle(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource4.SourceRms));
				sss.FourthSource.States.Clip = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource4.SourceClip));
				sss.FourthSource.States.Presence = response.Collections[0].GetBoolean(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionSource4.SourcePresence));
				// The selected backup is read as an integer from the backup settings field of the
				// same collection.
				sss.SelectedBackup = response.Collections[0].GetInt32(getInChOffset(ch, sourceSelectionArea, sourceSelectionArea.FastMeterSourceSelectionBackupSettings));
				operation.SourceSelection.Add(sss);
			}
			// Each output channel adds one entry to InputMatrix and one to OutputProcess, so both
			// lists end with CHANNELS_OUT entries at matching indexes.
			for (int ch = 0; ch < CHANNELS_OUT; ch++)
			{
				operation.InputMatrix.Add(new ReadingsMetersOperation.InputMatrixValue
				{
					Peak = (double)response.Collections[1].GetSingle(getOutChOffset(ch, inputMatrixArea, inputMatrixArea.FastMeterPeakInputMatrix)),
					Rms = (double)response.Collections[1].GetSingle(getOutChOffset(ch, inputMatrixArea, inputMatrixArea.FastMeterRmsInputMatrix))
				});
				// The current RMS limiter value comes from the long-limiter field and the clamp
				// value from the short-limiter field. IsAutosetuppable is the only value read from
				// collection 3. It passes the same IsAutosetupable area as both base and field, so
				// only the per-channel step moves its offset.
				operation.OutputProcess.Add(new ReadingsMetersOperation.OutputProcessValue
				{
					Peak = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysVPeak)),
					Rms = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysVRms)),
					IPeak = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysIPeak)),
					IRms = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysIRms)),
					SoaGainReductionThermalLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSoaGainReductionThermalLimiter)),
					SoaGainReductionVoltageHfLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSoaGainReductionVoltageHfLimiter)),
					SoaGainReductionCurrentRmsLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSoaGainReductionCurrentLongLimiter)),
					SoaGainReductionCurrentClampLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSoaGainReductionCurrentShortLimiter)),
					SoaGainReductionPowerLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSoaGainReductionPowerLimiter)),
					UserGainReductionVoltageLimiterPeak = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysUserGainReductionVoltageLimiterPeak)),
					UserGainReductionVoltageLimiterRms = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysUserGainReductionVoltageLimiterRms)),
					UserGainReductionClipLimiter = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysUserGainReductionClipLimiter)),
					SignalPresence = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSignalPresence)),
					SignalClipping = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysSignalClipping)),
					UserGainReductionTotal = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysUserGainReductionTotal)),
					Headroom = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.FastMeterWaysHeadroom)),
					IsAutosetuppable = response.Collections[3].GetBoolean(getOutChOffset(ch, Metadata.Map.Ways.WayCommonSettings.IsAutosetupable, Metadata.Map.Ways.WayCommonSettings.IsAutosetupable))
				});
			}

			// Yielded once, after every input and output channel has been read.
			yield return operation;
		}

		/// <summary>Handle the response of a read locking area message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleReadLockingAreaResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// A direct cast; a response of another type throws when the sequence is enumerated.
			var message = (ReadLockingAreaResponse)incomingMessage;

			// An empty response has no address to match, so it yields a rejection and stops.
			if (message.Collections.Count == 0)
			{
				yield return new ReportReject("Invalid response");
				yield break;
			}

			// The locking area is identified by matching its start address to the address of the
			// first collection. If no area starts at that address, a rejection is yielded and the
			// sequence ends.
			var area = Metadata.GetLockingAreas().FirstOrDefault(x => x.StartAddress == message.Collections[0].Address);
			if (area == null)
			{
				yield return new ReportReject("No matching locking area found");
				yield break;
			}

			// The locking type is taken from the low byte of the first 32-bit word. The password
			// text follows that word and spans the size of the password field, and trailing NUL
			// padding is stripped so a short password compares as plain text.
			var type = (LockingType)(byte)message.Collections[0].GetInt32(0);
			var passwordRead = message.Collections[0].GetString((int)area.Password.Size, 4).Trim('\0');

			// The operation carries the area's locking id rather than its address, together with
			// the decoded type and password text.
			yield return new GetLockOperation(area.LockingId, type, passwordRead);
		}

		/// <summary>Handle the response of a read network settings message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleReadNetworkSettingsResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// One interface entry is always added for eth0. A second entry for Dante is added only
			// when its data is flagged as valid.
			var operation = new GetNetworkStatusOperation();

			var response = (ReadNetworkSettingsResponse)incomingMessage;

			// An address-mode byte of 0 is reported as dynamic and any other value as static. The
			// mode becomes part of the interface name, for example eth0:static.
			var  eth0Mode = Metadata.Map.Network.NetworkSettings.NetworkConfigurationDataStruct.AddressMode.GetByte(response.Collections[0]) == 0 ? "dynamic" : "static";

			var eth0 = new GetNetworkStatusOperation.NetInterface($"eth0:{eth0Mode}");

			// The IP address comes from collection 1 and the netmask from collection 2, each
			// decoded by its own map field.
			var networkInformationsArea = Metadata.Map.Network.NetworkInformations;
			eth0.Ip = networkInformationsArea.IPAddress.GetIPAddress(response.Collections[1]);
			eth0.NetMask = networkInformationsArea.NetMask.GetIPAddress(response.Collections[2]);
			operation.Interfaces.Add(eth0);

			// Collection 4 holds the Dante basic block. Its values are read through the area, with
			// the field passed explicitly.
			var danteBasic = Metadata.Map.DanteSettings.NetworkBasic;
			var danteCollection = response.Collections[4];
			// A zero DataIsValid word skips the Dante interface entirely, so the operation then
			// lists only eth0.
			if (danteBasic.GetUInt32(danteCollection, danteBasic.DataIsValid) != 0)
			{
				// Here 0x4 maps to static and every other mode to dynamic. This is the reverse of
				// the eth0 rule, where zero is the value singled out.
				var ifaceMode = danteBasic.GetUInt16(danteCollection, danteBasic.Mode) == 0x4 ? "static" : "dynamic";
				var dante0 = new GetNetworkStatusOperation.NetInterface($"dante-0:{ifaceMode}");
				dante0.Ip = danteBasic.GetIPAddress(danteCollection, danteBasic.IPAddress);
				dante0.NetMask = danteBasic.GetIPAddress(danteCollection, danteBasic.NetMask);
				dante0.MacAddress = danteBasic.GetPhysicalAddress(danteCollection, danteBasic.MACAddress);
				dante0.Gateway = danteBasic.GetIPAddress(danteCollection, danteBasic.Gateway);
				operation.Interfaces.Add(dante0);
			}

			// The default gateway from collection 3 is set on the operation itself. It is separate
			// from the Dante gateway stored on the Dante interface.
			operation.Gateway = networkInformationsArea.DefaultGW.GetIPAddress(response.Collections[3]);

			yield return operation;
		}

		/// <summary>Handle the response of a slow meters message.</summary>
		/// <param name="entity">The remote entity.</param>
		/// <param name="outgoingMessage">The message.</param>
		/// <param name="incomingMessage">The response.</param>
		internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// The operation is filled from ten collections, then yielded once.
			var operation = new ReadingsSlowOperation();

			var response = (ReadSlowMeterResponse)incomingMessage;

			// Collections by index: 0 amplifier temperatures, 1 external, 2 ways, 3 pre-ways, 4
			// standby, 5 alarm status, 6 Ali, 7 channel alarms, 8 source selection, 9 mute codes.
			var ampliArea = Metadata.Map.Readings.SlowMeters.SlowMeterAmpliChannels;
			var mmeterExternalArea = Metadata.Map.Readings.SlowMeters.SlowMeterExternal;
			var waysArea = Metadata.Map.Readings.SlowMeters.SlowMeterWays;
			var preWaysArea = Metadata.Map.Readings.SlowMeters.SlowMeterPreWays;
			var stateArea = Metadata.Map.Readings.SlowMeters.SlowMeterStandbyState;
			var alarmStatusArea = Metadata.Map.Readings.SlowMeters.SlowMeterAlarmStatus;
			var aliArea = Metadata.Map.Readings.SlowMeters.SlowMeterAli;
			var channelAlarmArea = Metadata.Map.Readings.SlowMeters.SlowMeterChannelAlarmStatuses;
			var sourceSelectionArea = Metadata.Map.Readings.SlowMeters.SlowMeterSourceSelection;
			var muteCodeArea = Metadata.Map.Readings.SlowMeters.SlowMeterMuteCodes;

			// Only the ambient temperature is read from the external meter block in collection 1
			// at offset 0. Collection 2 is read per channel for the ways meters below.
			operation.External.TempAmbPeak = (double)response.Collections[1].GetSingle();

			// These alarm fields occur once, so the channel-less offset is used. Any nonzero fault
			// code sets GenericHwFault: a code of 3 gives true and 0 gives false.
			operation.AlarmStatus.Fan = response.Collections[5].GetBoolean(getOffset(alarmStatusArea, alarmStatusArea.Fan));
			operation.AlarmStatus.FaultCode = response.Collections[5].GetByte(getOffset(alarmStatusArea, alarmStatusArea.FaultCode));
			operation.AlarmStatus.GenericHwFault = operation.AlarmStatus.FaultCode != 0;
			// Every Ali value is a single-precision reading widened to double. Each is found by
			// the channel-less offset of its own field.
			operation.Ali.VMainsRms = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.VMainsRms));
			operation.Ali.TempTrasfAvg = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.TempTrasf));
			operation.Ali.TempHeatSink = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.TempHeatSink));
			operation.Ali.VccPPeak = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.VccP));
			operation.Ali.VccNPeak = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.VccN));
			operation.Ali.VAuxP = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.VAuxP));
			operation.Ali.VAuxN = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.VAuxN));
			operation.Ali.FanCurrent = (double)response.Collections[6].GetSingle(getOffset(aliArea, aliArea.FanCurrent));

			// The standby word is read from the start of collection 4. Convert.ToBoolean maps any
			// nonzero integer to true.
			operation.IsStandbyActive = Convert.ToBoolean(response.Collections[4].GetInt32());

			// Adds one source selection entry per input channel, in channel order.
			for (int ch = 0; ch < CHANNELS_IN; ch++)
			{
				MezzoArea.ReadingsArea.SlowMetersArea.SlowMeterSourceSelectionArea.PilotToneDetectActualCH_Area pilotArea = null;
				MezzoArea.ReadingsArea.SlowMetersArea.SlowMeterSourceSelectionArea.PilotToneDetectedActualCH_Area pilotDetectedArea = null;
				// Each channel has its own named pilot-tone sub-areas, so the switch picks them by
				// channel. For a channel above 3 both stay null, and the entry is added with
				// default values.
				switch (ch)
				{
					case 0:
						pilotArea = sourceSelectionArea.PilotToneDetectActualCH1;
						pilotDetectedArea = sourceSelectionArea.PilotToneDetectedActualCH1;
						break;
					case 1:
						pilotArea = sourceSelectionArea.PilotToneDetectActualCH2;
						pilotDetectedArea = sourceSelectionArea.PilotToneDetectedActualCH2;
						break;
					case 2:
						pilotArea = sourceSelectionArea.PilotToneDetectActualCH3;
						pilotDetectedArea = sourceSelectionArea.PilotToneDetectedActualCH3;
						break;
					case 3:
						pilotArea = sourceSelectionArea.PilotToneDetectActualCH4;
						pilotDetectedArea = sourceSelectionArea.PilotToneDetectedActualCH4;
						break;
				}

				var sss = new ReadingsSlowOperation.SourceSelectionValue();
				if (pilotArea != null)
				{
					// The pilot-tone levels are located with the offset of the field in the area
					// alone, without a per-channel step, because each channel has its own named
					// sub-area. The detected flags below are located the same way.
					sss.PilotToneDetectActual0 = (double)response.Collections[8].GetSingle(getOffset(sourceSelectionArea, pilotArea.PilotToneDetectActualCHSource1));
					sss.PilotToneDetectActual1 = (double)response.Collections[8].GetSingle(getOffset(sourceSelectionArea, pilotArea.PilotToneDetectActualCHSource2));
					sss.PilotToneDetectActual2 = (double)response.Collections[8].GetSingle(getOffset(sourceSelectionArea, pilotArea.PilotToneDetectActualCHSource3));
					sss.PilotToneDetectActual3 = (double)response.Collections[8].GetSingle(getOffset(sourceSelectionArea, pilotArea.PilotToneDetectActualCHSource4));
				}
				if (pilotDetectedArea != null)
				{
					// Detected flags are booleans from the same collection 8, one per source.
					sss.PilotToneDetectedActual0 = response.Collections[8].GetBoolean(getOffset(sourceSelectionArea, pilotDetectedArea.PilotToneDetectedActualCHSource1));
					sss.PilotToneDetectedActual1 = response.Collections[8].GetBoolean(getOffset(sourceSelectionArea, pilotDetectedArea.PilotToneDetectedActualCHSource2));
					sss.PilotToneDetectedActual2 = response.Collections[8].GetBoolean(getOffset(sourceSelectionArea, pilotDetectedArea.PilotToneDetectedActualCHSource3));
					sss.PilotToneDetectedActual3 = response.Collections[8].GetBoolean(getOffset(sourceSelectionArea, pilotDetectedArea.PilotToneDetectedActualCHSource4));
				}

				operation.SourceSelection.Add(sss);
			}

			// Stays null until a channel's mute code reports a mains-related error.
			MainsStatus? mainsStatus = null;
			// Each output channel adds one entry to OutputProcess, PreOutputProcess, MuteCodes and
			// ChannelAlarmStatuses, while Ampli gets one entry per pair of channels.
			for (int ch = 0; ch < CHANNELS_OUT; ch++)

			{
				// Only even channels add an amplifier entry. Channel 0 reads TempCh1 and TempCh2,
				// and channel 2 reads TempCh3 and TempCh4, so four outputs give two Ampli entries.
				if (ch % 2 == 0)
				{
					float temp1, temp2;
					switch (ch)
					{
						case 0:
							temp1 = response.Collections[0].GetSingle(getOffset(ampliArea, ampliArea.SlowMeterAmpli.TempCh1));
							temp2 = response.Collections[0].GetSingle(getOffset(ampliArea, ampliArea.SlowMeterAmpli.TempCh2));
							break;
						case 2:
							temp1 = response.Collections[0].GetSingle(getOffset(ampliArea, ampliArea.SlowMeterAmpli.TempCh3));
							temp2 = response.Collections[0].GetSingle(getOffset(ampliArea, ampliArea.SlowMeterAmpli.TempCh4));
							break;
						default:
							// Reached only by an even channel above 2. Raising CHANNELS_OUT beyond
							// 4 would make this handler throw during enumeration.
							throw new ArgumentOutOfRangeException("channel", $"Channel {ch} is not supported");
					}

					// Average and peak receive the same single reading, widened from float to
					// double.
					operation.Ampli.Add(new ReadingsSlowOperation.AmpliValue
					{
						TempChAAvg = temp1,
						TempChAPeak = temp1,
						TempChBAvg = temp2,
						TempChBPeak = temp2
					});
				}
				// The ways pilot-tone levels and their validity flags come from collection 2, at
				// the output-channel offset.
				operation.OutputProcess.Add(new ReadingsSlowOperation.OutputProcessValue
				{
					PilotToneDetectionRms = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectionWays)),
					PilotToneDetectionImpedanceRms = (double)response.Collections[2].GetSingle(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectionImpedanceWays)),
					PilotToneDetectedRms = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectedRmsWays)),
					PilotToneDetectedImpedanceRms = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectedImpedanceWays)),
					PilotToneDetectionRmsIsValid = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectionRmsIsValidWays)),
					PilotToneDetectionImpedanceRmsIsValid = response.Collections[2].GetBoolean(getOutChOffset(ch, waysArea, waysArea.PilotToneDetectionImpedanceRmsIsValidWays))
				});
				// External gain and the scaled GPI value come from collection 3, at the
				// output-channel offset.
				operation.PreOutputProcess.Add(new ReadingsSlowOperation.PreOutputProcessValue
				{
					ExternalGain = (double)response.Collections[3].GetSingle(getOutChOffset(ch, preWaysArea, preWaysArea.SlowMeterExternalGain)),
					GPIScaledValue = (double)response.Collections[3].GetSingle(getOutChOffset(ch, preWaysArea, preWaysArea.SlowMeterGPIScaledValue))
				});
				// The 32-bit flags word is cast through int to MuteCode and kept for the mains
				// check below.
				var muteCode = (MuteCode)(int)response.Collections[9].GetUInt32(getOutChOffset(ch, muteCodeArea, muteCodeArea.MuteCodesFlags));
				operation.MuteCodes.Add(muteCode);
				// Clip, thermal, temperature and rail alarms are booleans from collection 7, one
				// set per output channel.
				operation.ChannelAlarmStatuses.Add(new ReadingsSlowOperation.ChannelAlarmStatus()
				{
					Clip = response.Collections[7].GetBoolean(getOutChOffset(ch, channelAlarmArea, channelAlarmArea.ClipChannelAlarmStatuses)),
					SoaThermal = response.Collections[7].GetBoolean(getOutChOffset(ch, channelAlarmArea, channelAlarmArea.SoaThermalChannelAlarmStatuses)),
					Temp = response.Collections[7].GetBoolean(getOutChOffset(ch, channelAlarmArea, channelAlarmArea.TempChannelAlarmStatuses)),
					VRail = response.Collections[7].GetBoolean(getOutChOffset(ch, channelAlarmArea, channelAlarmArea.VRailChannelAlarmStatuses))
				});

				// Only the first channel with either flag decides the status, and later channels
				// cannot change it. Both the fan flag and the invalid-mains flag give OutOfRange.
				if (!mainsStatus.HasValue)
				{
					if (muteCode.HasFlag(MuteCode.ErrorFansMalfunction))
						mainsStatus = MainsStatus.OutOfRange;
					else if (muteCode.HasFlag(MuteCode.ErrorInvalidMains))
						mainsStatus = MainsStatus.OutOfRange;
				}
			}

			// If no channel is flagged, the status is the enum's default, its zero value. The
			// phase count is always set to 1.
			operation.Ali.MainsStatus = mainsStatus ?? default;
			operation.Ali.MainsPhases = 1;

			yield return operation;
		}
	}
}
