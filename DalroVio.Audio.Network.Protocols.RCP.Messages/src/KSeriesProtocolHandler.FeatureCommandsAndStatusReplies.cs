/*
 * Turns preset locking, load impedance, input equalizer, IEC60849 and global delay commands into
 * RCP read or write requests, and turns device replies into operations. Each command handler casts
 * the command to its concrete type and picks an address from the channel, where
 * DSPChannelIdentifier.Zero selects one block and any other value the other, plus any filter
 * offset. It then yields GenericRCPRequest messages addressed with entity.ProtocolId. The reply
 * handlers map response messages to accept or reject reports, or to UpdateInformation,
 * UpdateStatus and UpdateMeters operations. All methods are static iterators that share no state,
 * so casts and address arithmetic run only when the result is enumerated, and a command or message
 * of the wrong type throws at that point rather than at the call.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.GlobalDelay;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Commands.LoadImpedance;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP
{
	public sealed partial class KSeriesProtocolHandler : IProtocolHandler
	{

		// Preset locking

		static IEnumerable<OutgoingMessage> SetGeneralLockingCommandHandler(RemoteEntity entity, Command command)
		{
			SetGeneralLocking c = (SetGeneralLocking)command;
			// The command's Encode supplies the byte layout, written as one block at 0x01000000,
			// the same address GetGeneralLockingCommandHandler reads.
			RCPWriteParametersCollection parameters = new(0x01000000, c.Parameters.Encode());

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> SetKDSPChannelLockingCommandHandler(RemoteEntity entity, Command command)
		{
			SetChannelLocking c = (SetChannelLocking)command;
			// Only DSPChannelIdentifier.Zero selects 0x02000000; every other channel value selects
			// 0x02000100, so the two channel blocks sit 0x100 apart, and
			// GetDSPChannelLockingCommandHandler reads the same pair.
			RCPWriteParametersCollection parameters = new(c.Channel == DSPChannelIdentifier.Zero ? 0x02000000u : 0x02000100u, c.Parameters.Encode());

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> SetKDSPCommonLockingCommandHandler(RemoteEntity entity, Command command)
		{
			SetCommonLocking c = (SetCommonLocking)command;
			// Common locking has one address shared by both channels, the one
			// GetDSPCommonLockingCommandHandler reads.
			RCPWriteParametersCollection parameters = new(0x02010000, c.Parameters.Encode());

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetGeneralLockingCommandHandler(RemoteEntity entity, Command command)
		{
			// The command carries nothing needed here, so it is never cast.
			RCPReadParametersCollection parameters = new(0x01000000, 0x0009);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetDSPChannelLockingCommandHandler(RemoteEntity entity, Command command)
		{
			// Channel selection matches SetKDSPChannelLockingCommandHandler, so a read returns
			// what that handler wrote.
			RCPReadParametersCollection parameters = new(((GetChannelLocking)command).Channel == DSPChannelIdentifier.Zero ? 0x02000000u : 0x02000100u, 0x0006);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetDSPCommonLockingCommandHandler(RemoteEntity entity, Command command)
		{
			RCPReadParametersCollection parameters = new(0x02010000, 0x0001);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		// Load impedance

		static IEnumerable<OutgoingMessage> GetLoadImpedanceModuleArrayCommandHandler(RemoteEntity entity, Command command)
		{
			GetLoadModuleArray c = (GetLoadModuleArray)command;
			// Channel zero starts at 0x03500800 and any other channel 0x2000 higher, at
			// 0x03502800.
			uint startAddress = c.Channel == DSPChannelIdentifier.Zero ? 0x03500800u : 0x03502800u;

			for (uint i = 0u; i < 4u; i++)
			{
				// Each step advances 4 × 32 = 128 (0x80), the same as the read size, so the four
				// reads tile one contiguous range; for channel zero they start at 0x03500800,
				// 0x03500880, 0x03500900 and 0x03500980, each sent as its own request.
				RCPReadParametersCollection parameters = new(startAddress + i * 4u * 32u, 0x80);

				yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
			}
		}

		static IEnumerable<OutgoingMessage> GetLoadImpedancePhaseArrayCommandHandler(RemoteEntity entity, Command command)
		{
			GetLoadPhaseArray c = (GetLoadPhaseArray)command;
			// Same four-chunk layout as the module array, starting 0x800 above it on each channel.
			uint startAddress = c.Channel == DSPChannelIdentifier.Zero ? 0x03501000u : 0x03503000u;

			for (uint i = 0u; i < 4u; i++)
			{
				RCPReadParametersCollection parameters = new(startAddress + i * 4u * 32u, 0x80);

				yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
			}
		}

		static IEnumerable<OutgoingMessage> GetLoadImpedanceVarianceArrayCommandHandler(RemoteEntity entity, Command command)
		{
			GetVarianceArray c = (GetVarianceArray)command;
			// Starts a further 0x800 above the phase array; the last chunk for a non-zero channel
			// begins at 0x03503800 + 3 × 128 = 0x03503980.
			uint startAddress = c.Channel == DSPChannelIdentifier.Zero ? 0x03501800u : 0x03503800u;

			for (uint i = 0u; i < 4u; i++)
			{
				RCPReadParametersCollection parameters = new(startAddress + i * 4u * 32u, 0x80);

				yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
			}
		}

		// Input equalizer

		static IEnumerable<OutgoingMessage> GetInputEqDelayCommandHandler(RemoteEntity entity, Command command)
		{
			GetInputDelay c = (GetInputDelay)command;
			// Each filter owns a 256-address block and the second channel is offset by 0x800; for
			// example a non-zero channel with filter 3 gives 0x03000100 + 0x800 + 0x300 =
			// 0x03000C00, where SetInputEqDelayCommandHandler writes.
			uint startAddress = 0x03000100u + (c.Channel == DSPChannelIdentifier.Zero ? 0x000u : 0x800u) + (256u * c.FilterId);
			RCPReadParametersCollection parameters = new(startAddress, 0x02);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetInputEqGainCommandHandler(RemoteEntity entity, Command command)
		{
			GetInputGain c = (GetInputGain)command;
			// Gain sits 4 above the delay of the same filter, 0x03000C04 for the example above,
			// matching SetInputEqGainCommandHandler.
			uint startAddress = 0x03000100u + (c.Channel == DSPChannelIdentifier.Zero ? 0x000u : 0x800u) + (256u * c.FilterId) + 0x04u;
			RCPReadParametersCollection parameters = new(startAddress, 0x02);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetInputEqCRCCommandHandler(RemoteEntity entity, Command command)
		{
			GetCRC c = (GetCRC)command;
			// CRC entries are one per filter with a 0x40 channel offset: filter 5 gives 0x03000085
			// on channel zero and 0x030000C5 on any other channel; the command's layer is passed
			// along with the read.
			uint startAddress = 0x03000080u + (c.Channel == DSPChannelIdentifier.Zero ? 0x00u : 0x40u) + c.FilterId;
			RCPReadCRCParametersCollection parameters = new(startAddress, 0x01, c.Layer);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetInputEqFilterCRCCommandHandler(RemoteEntity entity, Command command)
		{
			GetFilterCRC c = (GetFilterCRC)command;
			uint startAddress;
			uint length;

			// Both branches use a stride of 64, so only the base differs, by 0x10000.
			if (c.Channel == DSPChannelIdentifier.Zero)
			{
				startAddress = 0x03000000u;
				length = 64u;
			}
			else
			{
				startAddress = 0x03010000u;
				length = 64u;
			}

			// For example, filter 2 on a non-zero channel gives 0x03010000 + 128 = 0x03010080, the
			// address SetInputEqFilterCommandHandler writes.
			startAddress += length * c.FilterId;

			RCPReadCRCParametersCollection parameters = new(startAddress, 0x24);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetInputEqLayersModesCommandHandler(RemoteEntity entity, Command command)
		{
			GetLayersMode c = (GetLayersMode)command;
			// Stride 8 per filter with a 0x40 channel offset; filter 1 on channel zero reads from
			// 0x03000188.
			uint startAddress = 0x03000180u + (c.Channel == DSPChannelIdentifier.Zero ? 0x00u : 0x40u) + (8u * c.FilterId);
			RCPReadParametersCollection parameters = new(startAddress, 0x04);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		// Input equalizer write

		static IEnumerable<OutgoingMessage> SetInputEqDelayCommandHandler(RemoteEntity entity, Command command)
		{
			SetInputDelay c = (SetInputDelay)command;

			// A zero or negative delay leaves filterDelay at 0, so four zero bytes are written and
			// the enable bit stays clear.
			int filterDelay = 0;

			if (c.InputDelay > 0.0)
			{
				const int DENOMINATOR = 1000000000;
				const double delay_resolution = 1e9 / 48000;

				// delay_resolution is 1e9 / 48000 ≈ 20833.33; the input is scaled by 1e3,
				// multiplied by it, truncated toward zero by the int cast and offset by
				// DENOMINATOR. For example, InputDelay 0.5 gives 500 × 20833.33 = 10416666.67,
				// then 10416666, then d = 1010416666.
				int d = DENOMINATOR + (int)(delay_resolution * (c.InputDelay * 1e3));

				// Masking d to its low 28 bits keeps it out of the flag bits 30 and 31; setting
				// bit 31 makes filterDelay negative as an int.
				filterDelay = (1 << 31) | (d & 0x0fffffff);	// bit set, filter enabled

				if (c.Advanced)
				{
					filterDelay |= 1 << 30; // advanced mode
				}
			}

			uint startAddress = 0x03000100u + (c.Channel == DSPChannelIdentifier.Zero ? 0x000u : 0x800u) + (256u * c.FilterId);
			// BitConverter emits the four bytes in the host's byte order; the address matches
			// GetInputEqDelayCommandHandler.
			RCPWriteParametersCollection parameters = new(startAddress, BitConverter.GetBytes(filterDelay));

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> SetInputEqGainCommandHandler(RemoteEntity entity, Command command)
		{
			SetInputGain c = (SetInputGain)command;
			uint startAddress = 0x03000100u + (c.Channel == DSPChannelIdentifier.Zero ? 0x000u : 0x800u) + (256u * c.FilterId) + 0x04u;
			// Gain goes out in hundredths as a two-byte short, so 3.25 becomes 325; Math.Round
			// rounds halves to even, so 0.125 gives 12.5 and then 12.
			RCPWriteParametersCollection parameters = new(startAddress, BitConverter.GetBytes((short)Math.Round(c.Gain * 100)));

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> SetInputEqFilterCommandHandler(RemoteEntity entity, Command command)
		{
			SetFilter c = (SetFilter)command;

			uint startAddress;
			uint length;

			// Same bases and 64 stride as GetInputEqFilterCRCCommandHandler, so the filter lands
			// in the block that handler reads.
			if (c.Channel == DSPChannelIdentifier.Zero)
			{
				startAddress = 0x03000000u;
				length = 64u;
			}
			else
			{
				startAddress = 0x03010000u;
				length = 64u;
			}

			startAddress += length * c.FilterId;

			// Bit 0 marks the filter valid and bit 1 enabled; Enabled counts only when Valid is
			// set, so an invalid filter always sends status 0 whatever Enabled holds.
			int status = 0;

			if (c.Valid)
			{
				status = 1;

				if (c.Enabled)
				{
					status |= 1 << 1;
				}
			}

			using MemoryStream filter = new();

			// Fields enter the stream in this fixed order and end with status as an int, so
			// reordering them or changing a field's type moves every later field in the payload.
			// The stream is disposed when the iterator finishes or its enumerator is disposed.
			filter.Write(c.Type);
			filter.Write(c.Layer);
			filter.Write(c.Frequency1);
			filter.Write(c.Gain1);
			filter.Write(c.Slope1);
			filter.Write(c.Frequency2);
			filter.Write(c.Gain2);
			filter.Write(c.Slope2);
			filter.Write(status);

			RCPWriteParametersCollection parameters = new(startAddress, filter.ToArray());

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		// IEC60849

		static IEnumerable<OutgoingMessage> GetIEC60849ParametersCRCCommandHandler(RemoteEntity entity, Command command)
		{
			// Both channels' CRCs go in one message as two collections, at the addresses and size
			// GetIEC60849ParametersCommandHandler reads per channel.
			RCPReadCRCParametersCollection parameters0 = new(0x0200000Au, 0x1e); // @0
			RCPReadCRCParametersCollection parameters1 = new(0x0200010Au, 0x1e); // @1

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters0, parameters1 });
		}

		static IEnumerable<OutgoingMessage> GetIEC60849ReadingsCommandHandler(RemoteEntity entity, Command command)
		{
			// The two channels' readings are 0x20 apart, and one request covers both.
			RCPReadParametersCollection parameters0 = new(0x03700118u, 0x20); // @0
			RCPReadParametersCollection parameters1 = new(0x03700138u, 0x20); // @1

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters0, parameters1 });
		}

		static IEnumerable<OutgoingMessage> GetIEC60849ParametersCommandHandler(RemoteEntity entity, Command command)
		{
			GetParameters c = (GetParameters)command;
			// Channel zero uses 0x0200000A and any other channel 0x0200010A;
			// SetIEC60849ParametersCommandHandler writes the same pair.
			uint address = c.Channel == DSPChannelIdentifier.Zero ? 0x0200000Au : 0x0200010Au;

			RCPReadParametersCollection parameters = new(address, 0x1e);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> SetIEC60849ParametersCommandHandler(RemoteEntity entity, Command command)
		{
			SetParameters c = (SetParameters)command;
			uint address = c.Channel == DSPChannelIdentifier.Zero ? 0x0200000Au : 0x0200010Au;

			// The payload layout comes entirely from the command's Encode.
			RCPWriteParametersCollection parameters = new(address, c.Parameters.Encode());

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		// Global delay

		static IEnumerable<OutgoingMessage> GetGlobalDelayCommandHandler(RemoteEntity entity, Command command)
		{
			GetGlobalDelay c = ((GetGlobalDelay)command);
			// Reads one channel's delay from the address SetGlobalDelayCommandHandler writes for
			// that channel.
			uint address = c.Channel == DSPChannelIdentifier.Zero ? 0x02000020u : 0x02000120;
			RCPReadParametersCollection parameters = new(address, 0x0002);

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		static IEnumerable<OutgoingMessage> GetGlobalDelaysCommandHandler(RemoteEntity entity, Command command)
		{
			// Both channel delays are fetched in one request rather than two.
			RCPReadParametersCollection parameters0 = new(0x02000020u, 0x0002); // @0
			RCPReadParametersCollection parameters1 = new(0x02000120u, 0x0002); // @1

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters0, parameters1 });
		}

		static IEnumerable<OutgoingMessage> SetGlobalDelayCommandHandler(RemoteEntity entity, Command command)
		{
			SetGlobalDelay c = (SetGlobalDelay)command;
			uint address = c.Channel == DSPChannelIdentifier.Zero ? 0x02000020u : 0x02000120u;
			// Delay goes out in ten-thousandths as a short, so 0.0025 becomes 25 and 1.5 becomes
			// 15000; a short holds up to 32767, so a Delay of up to about 3.2767 fits.
			RCPWriteParametersCollection parameters = new(address, BitConverter.GetBytes((short)Math.Round(c.Delay * 10000)));

			yield return new GenericRCPRequest(entity.ProtocolId, new BaseRCPParametersCollection[] { parameters });
		}

		// Network message operation handlers

		static IEnumerable<Operation> GenericReportOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
		{
			// Each known reply type maps the same way. Only Ok is reported as an accept, and every
			// other result is rejected with its description. A message of any other type yields no
			// operation at all.
			if (message is GenericResponse rcpResponse)
			{
				if (rcpResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(rcpResponse.Result.GetDescription());
				}
			}
			else if (message is DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP.GenericCommandResponse kdspCommandResponse)
			{
				if (kdspCommandResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(kdspCommandResponse.Result.GetDescription());
				}
			}
			else if (message is Messages.Incoming.KSeries.KFRONT.GenericCommandResponse kfrontCommandResponse)
			{
				if (kfrontCommandResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(kfrontCommandResponse.Result.GetDescription());
				}
			}
			else if (message is Messages.Incoming.KSeries.KFRONT.GenericSubcommandResponse kfrontSubcommandResponse)
			{
				if (kfrontSubcommandResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(kfrontSubcommandResponse.Result.GetDescription());
				}
			}
			else if (message is Messages.Incoming.KSeries.KAESOP.GenericCommandResponse kaesopCommandResponse)
			{
				if (kaesopCommandResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(kaesopCommandResponse.Result.GetDescription());
				}
			}
			else if (message is Messages.Incoming.KSeries.KAESOP.GenericSubcommandResponse kaesopSubcommandResponse)
			{
				if (kaesopSubcommandResponse.Result == RequestResult.Ok)
				{
					yield return new ReportAccept();
				}
				else
				{
					yield return new ReportReject(kaesopSubcommandResponse.Result.GetDescription());
				}
			}
		}

		static IEnumerable<Operation> UpdateInformationKOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
		{
			// Any message other than a GetInformationResponse throws InvalidCastException once the
			// sequence is enumerated.
			GetInformationResponse response = (GetInformationResponse)message;

			yield return new UpdateInformation
			(
				response.UniqueId,
				response.ModelId,
				response.SerialNumber,
				response.FirmwareVersionString
			);
		}

		static IEnumerable<Operation> UpdateStatusOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
		{
			GetStatusResponse response = (GetStatusResponse)message;

			// Exactly two channels are read, so every per-channel list in the response needs at
			// least two entries.
			AdvancedChannelStatus[] advancedChannelStatus = new AdvancedChannelStatus[2];

			for (int channel = 0; channel < 2; channel++)
			{
				// Attenuation is negated (6 becomes -6) and load impedance is scaled by .01 (850
				// becomes 8.5); the other fields pass through unchanged.
				advancedChannelStatus[channel] = new AdvancedChannelStatus
				(
					-response.OutputAttenuations[channel],
					response.IsMuted[channel],
					response.Protections[channel],
					response.IsSignalPresent[channel],
					response.IsClipLimiterEnabled[channel],
					response.IsGateEnabled[channel],
					response.IsIdle[channel],
					response.LoadImpedances[channel] * .01,
					response.InputGains[channel],
					response.MaxOutputVoltages[channel],
					response.Alarms[channel],
					response.DSPAlarms[channel]
				);
			}

			AdvancedModuleStatus advancedModuleStatus = new
			(
				response.IsReady,
				response.Temperature,
				response.IdleTime,
				advancedChannelStatus
			);

			// Keys 0, 1 and 2 hold the general, DSP and KAESOP modification counters.
			Dictionary<byte, ushort> modificationsCounter = new()
			{
				{ 0, response.ModificationsCounter },
				{ 1, response.DSPModificationsCounter },
				{ 2, response.KAESOPModificationsCounter }
			};

			// Key 0 holds the DSP common CRC, keys 1 and 2 the two channel CRCs, and key 3 the
			// KAESOP CRC.
			Dictionary<byte, ushort> modulesCRC = new()
			{
				{ 0, response.DSPCommonCRC },
				{ 1, response.DSPChannelCRCs[0] },
				{ 2, response.DSPChannelCRCs[1] },
				{ 3, response.KAESOPCRC }
			};

			// Codes 0 to 4 stand for KFRONT, KCNTRL, KAESOP, KDSP and KSPARE; only present modules
			// are added, in ascending order, so an empty list means none were reported.
			List<byte> modulesPresence = new();

			if (response.HasKFRONT)
				modulesPresence.Add(0);

			if (response.HasKCNTRL)
				modulesPresence.Add(1);

			if (response.HasKAESOP)
				modulesPresence.Add(2);

			if (response.HasKDSP)
				modulesPresence.Add(3);

			if (response.HasKSPARE)
				modulesPresence.Add(4);

			// The one module status built above is wrapped in a single-element array.
			AdvancedAudioDeviceStatus advancedStatus = new
			(
				response.IsHardwareOn,
				response.IsOn,
				response.IsMainsPresent,
				response.InputRouting,
				response.IsDSPEnabled,
				response.MaxMainsCurrent,
				response.KDSPBackupSignalNeed,
				response.KAESOPBackupSignalNeed,
				response.HasBeenTouched,
				modificationsCounter,
				modulesPresence,
				modulesCRC,
				new AdvancedModuleStatus[] { advancedModuleStatus }
			);

			yield return new UpdateStatus(advancedStatus);
		}

		static IEnumerable<Operation> UpdateMetersOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
		{
			var response = (GetMetersResponse)message;

			// Each array is sized from its own response list, so an empty list gives an empty
			// array and the two arrays may differ in length.
			byte[] voltages = new byte[response.OutputVoltages.Count];
			byte[] currents = new byte[response.OutputCurrents.Count];

			for (int i = 0; i < voltages.Length; i++)
			{
				voltages[i] = response.OutputVoltages[i];
			}

			for (int i = 0; i < currents.Length; i++)
			{
				currents[i] = response.OutputCurrents[i];
			}

			yield return new UpdateMeters(voltages, currents);
		}
	}
}
