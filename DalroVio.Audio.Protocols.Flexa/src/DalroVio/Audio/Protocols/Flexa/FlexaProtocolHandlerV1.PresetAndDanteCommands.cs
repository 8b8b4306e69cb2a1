/*
 * Turns preset, speaker-preset, playback, Wi-Fi, Dante, network-status and reboot commands into
 * outgoing requests for the remote entity held by the conversion context. Each handler casts the
 * generic Command to its concrete type where it needs its fields. It then creates an
 * OutgoingRequest addressed to context.RemoteEntity.CommunicationId with an id from
 * context.GetUniqueMessageId(), sets a timeout in most cases, and fills Content with an Envelope
 * whose Payload is a SpecialAction. At each level a type tag names the sub-message filled in below
 * it. Every handler is a static iterator that yields exactly one request, so the cast and the id
 * allocation run only when the caller enumerates the result.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Audio.Protocols.Flexa.v1.Messages;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using static Flexa.Protocol.SpecialAction;
using static Flexa.Protocol.SpecialAction.GetListSP;
using static Flexa.Protocol.SpecialAction.NetworkingManagement;
using static Flexa.Protocol.SpecialAction.PresetManagement;
using static Flexa.Protocol.SpecialAction.PresetManagement.PresetAction;
using static Flexa.Protocol.SpecialAction.RemoveSP;
using Extensions2 = DalroVio.Audio.Protocols.Flexa.protobuf.v1.Extensions;

namespace DalroVio.Audio.Protocols.Flexa
{
    using global::Flexa.Protocol;
    using DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming;
    using DalroVio.Extensions;
    using System.Collections.Generic;

    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
		/// <summary>
		/// Builds one WifiApply networking request from the command. No SetTimeout call is made
		/// here, so the request keeps whatever timeout OutgoingRequest starts with.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleSetWifiConfigCommand(FlexaConversionContext context, Command command)
		{
			SetWifiConfigCommand myCommand = (SetWifiConfigCommand)command;

			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			Wifi wifi = new Wifi();
			// Only WifiFrequency.Ghz2_4 yields "g"; every other frequency value, whatever it is,
			// becomes "a".
			wifi.mode = myCommand.Frequency == WifiFrequency.Ghz2_4 ? "g" : "a";
			// Likewise only WifiChannel.Low yields "[HT40-]", and any other channel mode yields
			// "[HT40+]".
			wifi.ht = myCommand.ChannelMode == WifiChannel.Low ? "[HT40-]" : "[HT40+]";
			// The numeric channel travels as text, so channel 36 is sent as the string "36".
			wifi.channel = myCommand.Channel.ToString();
			wifi.country = myCommand.Country;
			wifi.ssid = myCommand.Ssid;
			wifi.security = new Wifi.Security();
			// The security value is converted through GetRelativePositional against
			// Wifi.Security.Type. The result is cast straight to that enum with no check that it
			// names a defined member.
			wifi.security.type = (Wifi.Security.Type)myCommand.Security.GetRelativePositional(typeof(Wifi.Security.Type));
			wifi.security.passphrase = myCommand.Passphrase;
			wifi.dhcp = new Dhcp();
			// The DHCP range is two positional entries of dhcp.ip: DhcpFrom first, then DhcpTo.
			// Swapping these two lines swaps start and end on the wire.
			wifi.dhcp.ip.Add(myCommand.AddressesConfiguration.DhcpFrom.ToString());
			wifi.dhcp.ip.Add(myCommand.AddressesConfiguration.DhcpTo.ToString());
			// Static addressing is always filled in as well, alongside the DHCP range; each
			// address is sent as its ToString text.
			wifi.staticip = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Static();
			wifi.staticip.ip = myCommand.AddressesConfiguration.IPAddress.ToString();
			wifi.staticip.netmask = myCommand.AddressesConfiguration.SubnetMask.ToString();
			wifi.staticip.gateway = myCommand.AddressesConfiguration.Gateway.ToString();
			wifi.staticip.dns = myCommand.AddressesConfiguration.Gateway.ToString();
			
			// Payload type Specialaction selects specialAction, whose type NetworkingManagement
			// selects networkingManagement, whose type WifiApply selects the wifi block built
			// above.
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
						networkingManagement = new NetworkingManagement
						{
							type = NetworkingManagement.Type.WifiApply,
							wifi = wifi
						}
					}
				}
			};

			// Because this method is an iterator, the cast and GetUniqueMessageId run only when
			// enumeration reaches this point. Enumerating the result twice builds two requests and
			// asks the context for an id twice.
			yield return request;
		}

		/// <summary>
		/// Requests the preset list of one memory and kind, both derived by the Extensions2 helpers
		/// from the command.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetPresetListCommand(FlexaConversionContext context, Command command)
		{
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			// A command that is not a PresetListOperationCommand throws InvalidCastException here,
			// during enumeration rather than when the handler is called.
			PresetManagement.Memories memoryTarget = Extensions2.GetMemoryTarget((PresetListOperationCommand)command);
			PresetManagement.Kinds kindTarget = Extensions2.GetKindTarget((PresetListOperationCommand)command);

			// memory_dest repeats memoryTarget, as in every PresetAction built in this file; no
			// timeout is set for the list request.
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.PresetManagement,
						presetManagement = new PresetManagement
						{
							type = PresetManagement.Types.Action,
							presetAction = new PresetManagement.PresetAction
							{
								action = PresetManagement.PresetAction.Actions.List,
								kind = kindTarget,
								memory = memoryTarget,
								memory_dest = memoryTarget
							}
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Plays a stored preset, identified by both name and slot number copied from the command.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandlePresetPlayCommand(FlexaConversionContext context, Command command)
		{
			PresetPlayCommand playPresetCommand = (PresetPlayCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			// The wait comes from the command itself; a Timeout of 15 gives
			// TimeSpan.FromSeconds(15), a 15-second timeout on this request.
			request.SetTimeout(TimeSpan.FromSeconds(playPresetCommand.Timeout));
			PresetManagement.Memories memoryTarget = Extensions2.GetMemoryTarget(playPresetCommand);
			PresetManagement.Kinds kindTarget = Extensions2.GetKindTarget(playPresetCommand);

			// Both name and slotId are sent exactly as the command holds them, with no check on
			// which of the two is set.
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.PresetManagement,
						presetManagement = new PresetManagement
						{
							type = PresetManagement.Types.Action,
							presetAction = new PresetManagement.PresetAction
							{
								action = PresetManagement.PresetAction.Actions.Play,
								kind = kindTarget,
								memory = memoryTarget,
								memory_dest = memoryTarget,
								name = playPresetCommand.PresetName,
								slotId = playPresetCommand.SlotNumber
							}
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Lists speaker presets from temporary or permanent memory, using the separate GetListSp
		/// action rather than PresetManagement.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetSpPresetListCommand(FlexaConversionContext context, Command command)
		{
			GetSpeakerPresetListCommand myCommand = (GetSpeakerPresetListCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			// Fixed 30-second timeout, the same as most speaker-preset, playback and Dante
			// handlers here.
			request.SetTimeout(TimeSpan.FromSeconds(30));

			// Only SpeakerMemoryType.Temp maps to Temp; any other value falls through to Perm.
			GetListSP.Memories memory = myCommand.MemoryType == SpeakerMemoryType.Temp ? GetListSP.Memories.Temp : GetListSP.Memories.Perm;

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.GetListSp,
						getListSP = new GetListSP
						{
							type = memory
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Removes one speaker preset from the chosen memory, identified by its file name.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleDeleteSpPresetCommand(FlexaConversionContext context, Command command)
		{
			DeleteSpeakerPresetCommand myCommand = (DeleteSpeakerPresetCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			// Same Temp-or-else-Perm mapping as the list handler, but onto the RemoveSP.Memories
			// enum.
			RemoveSP.Memories memory = myCommand.MemoryType == SpeakerMemoryType.Temp ? RemoveSP.Memories.Temp : RemoveSP.Memories.Perm;

			// PresetFileName is sent as indexName inside the removeSP sub-message.
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.RemoveSp,
						removeSP = new global::Flexa.Protocol.SpecialAction.RemoveSP
						{
							type = memory,
							indexName = myCommand.PresetFileName
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Asks the device to reboot; the special action carries only its type and no sub-message.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleRebootCommand(FlexaConversionContext context, Command command)
		{
			RebootCommand myCommand = (RebootCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.Reboot
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Sends a ResetLive special action that, like reboot, carries only its type.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleResetLiveCommand(FlexaConversionContext context, Command command)
		{
			ResetLiveCommand myCommand = (ResetLiveCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.ResetLive
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Requests the list of play files. The command is never cast, so any Command instance
		/// produces the same request.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetListPlayCommand(FlexaConversionContext context, Command command)
		{
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.GetListPlay
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Removes one play file, named by the command, through a PlayFileRemove sub-message.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleRemovePlayCommand(FlexaConversionContext context, Command command)
		{
			RemovePlayCommand myCommand = (RemovePlayCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.RemovePlay,
						removePlay = new PlayFileRemove
						{
							name = myCommand.Name
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Arms playback of a list of files, with an optional loop flag.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleArmPlayCommand(FlexaConversionContext context, Command command)
		{
			ArmPlayCommand myCommand = (ArmPlayCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			ArmPlay armPlay = new ArmPlay();
			// Clearing before AddRange guarantees filenames holds only the command's FileNames, in
			// the order they are enumerated.
			armPlay.filenames.Clear();
			armPlay.filenames.AddRange(myCommand.FileNames);
			armPlay.loop = myCommand.Loop;

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.ArmPlay,
						armplay = armPlay
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Reads selected Dante values; the keys asked for come from AskFor.ToDanteKeys().
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetDanteInfoCommand(FlexaConversionContext context, Command command)
		{
			GetDanteInfoCommand myCommand = (GetDanteInfoCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			ReadDanteInfo readInfo = new ReadDanteInfo();
			// Keys are appended in the order the helper returns them.
			readInfo.keys.AddRange(myCommand.AskFor.ToDanteKeys());

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						// Dante reads use the ReadAudinateInfo action with the readdanteinfo
						// sub-message.
						type = global::Flexa.Protocol.SpecialAction.Type.ReadAudinateInfo,
						readdanteinfo = readInfo
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Asks which Dante firmware is available; its 10-second timeout is the shortest set in
		/// this file.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetAvailableDanteFirmwareCommand(FlexaConversionContext context, 
			Command command)
		{
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(10));
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.ReadAudinateFirmware
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Loads Dante firmware by name, sending ConfigurationName in a LoadDanteFirmware
		/// sub-message.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleLoadDanteFirmwareCommand(FlexaConversionContext context,
			Command command)
		{
			LoadDanteFirmwareCommand myCommand = (LoadDanteFirmwareCommand)command;

			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.LoadAudinateFirmware,
						loaddantefirmware = new LoadDanteFirmware
						{
							name = myCommand.ConfigurationName
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Builds one SetAudinate request holding only the Dante settings the command actually
		/// specifies, as key/value pairs.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleSetDanteInfoCommand(FlexaConversionContext context, Command command)
		{
			SetDanteInfoCommand myCommand = (SetDanteInfoCommand)command;
			// No timeout is set on this request, unlike the Dante read and firmware handlers.
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

			SetDanteInfo setState = new SetDanteInfo();

			// Null, empty or whitespace-only names are skipped, so this path never sends an empty
			// NAME value.
			if (!string.IsNullOrWhiteSpace(myCommand.Name))
				setState.data.Add(new KeyValue() { key = "NAME", s_value = myCommand.Name });
			// Each nullable setting is added only when it has a value; integers go into i_value,
			// e.g. a Port of 2 becomes PORT_CURRENT = 2.
			if (myCommand.Port.HasValue)
				setState.data.Add(new KeyValue() { key = "PORT_CURRENT", i_value = myCommand.Port.Value });
			if (myCommand.SampleRate.HasValue)
				setState.data.Add(new KeyValue() { key = "SR_CURRENT", i_value = myCommand.SampleRate.Value });
			if (myCommand.Latency.HasValue)
				setState.data.Add(new KeyValue() { key = "LATENCY_CURRENT", i_value = myCommand.Latency.Value });
			if (myCommand.Aes67Status.HasValue)
				setState.data.Add(new KeyValue() { key = "AES67_CURRENT", i_value = myCommand.Aes67Status.Value ? 1 : 0 });
			if (myCommand.PtpDomain.HasValue)
				setState.data.Add(new KeyValue() { key = "PTPDOMAIN", i_value = myCommand.PtpDomain.Value });
			if (myCommand.PtpPriority1.HasValue)
				setState.data.Add(new KeyValue() { key = "PTPPRIORITY1", i_value = myCommand.PtpPriority1.Value });
			if (myCommand.PtpPriority2.HasValue)
				setState.data.Add(new KeyValue() { key = "PTPPRIORITY2", i_value = myCommand.PtpPriority2.Value });
			if (myCommand.PtpSlaveOnly.HasValue)
				setState.data.Add(new KeyValue() { key = "PTP-SLAVE-ONLY", i_value = myCommand.PtpSlaveOnly.Value ? 1 : 0 });
			if (myCommand.DisableTx.HasValue)
				setState.data.Add(new KeyValue() { key = "DISABLE-TX", i_value = myCommand.DisableTx.Value ? 1 : 0 });
			// REBOOT is a key with no value set, and it is appended last, so it follows every
			// setting in the list.
			if (myCommand.Reboot)
			{
				setState.data.Add(new KeyValue() { key = "REBOOT" });
			}

			// When the command sets nothing, data stays empty and an empty SetAudinate request is
			// still yielded.
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.SetAudinate,
						setdanteinfo = setState
					}
				}
			};
			
			yield return request;
		}

		/// <summary>
		/// Routes one Dante receive channel through a single TAPPING key in a SetAudinate request.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandlePatchDanteChannelCommand(FlexaConversionContext context, Command command)
		{
			PatchDanteChannelCommand myCommand = (PatchDanteChannelCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

			// The key is "TAPPING-" plus ChannelToPatch, so channel 3 gives "TAPPING-3". Without
			// RawData the value is "Channel@Device", e.g. "01@Amp" for Channel "01" and Device
			// "Amp". It is an empty string when either part is null or empty. With RawData,
			// ToProto converts the whole PatchData into p_value.
			SetDanteInfo setState = new SetDanteInfo();

			// use the new proto buf struct only if there is something we need to patch
			if (myCommand.PatchData.RawData == null)
				setState.data.Add(new KeyValue()
				{
					key = "TAPPING-" + myCommand.ChannelToPatch,
					s_value = string.IsNullOrEmpty(myCommand.PatchData.Channel) || string.IsNullOrEmpty(myCommand.PatchData.Device) ? string.Empty : $"{myCommand.PatchData.Channel}@{myCommand.PatchData.Device}"
				});
			else
				setState.data.Add(new KeyValue()
				{
					key = "TAPPING-" + myCommand.ChannelToPatch,
					p_value = myCommand.PatchData.ToProto()
				});

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.SetAudinate,
						setdanteinfo = setState
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Sets the label of one Dante transmit channel through the same SetAudinate mechanism.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleSetDanteTxLabelCommand(FlexaConversionContext context, Command command)
		{
			SetDanteTxLabelCommand myCommand = (SetDanteTxLabelCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

			SetDanteInfo setState = new SetDanteInfo();

			// The key embeds the channel, so Channel 2 with Label "Stage L" gives TXLABEL-2 =
			// "Stage L"; the label is sent unchanged, even if null or empty.
			setState.data.Add(new KeyValue() { key = $"TXLABEL-{myCommand.Channel.ToString()}", s_value = myCommand.Label });
			
			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.SetAudinate,
						setdanteinfo = setState
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Requests network status with a bare NetworkStatus action and no timeout set.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleGetNetworkStatusCommand(FlexaConversionContext context, Command command)
		{
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.NetworkStatus
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Locks or unlocks a speaker preset in one request: onoff carries the direction and
		/// password the secret.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandleSetLockSpPresetCommand(FlexaConversionContext context, Command command)
		{
			SetLockSpeakerPresetCommand myCommand = (SetLockSpeakerPresetCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.LockSp,
						lockSP = new SetLockSP
						{
							indexName = myCommand.IndexName,
							password = myCommand.Password,
							onoff = myCommand.OnOff
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Locks a preset slot. The command's Password is sent in the PresetAction name field,
		/// which in the play and store handlers carries the preset name.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandlePresetLockCommand(FlexaConversionContext context, Command command)
		{
			PresetLockCommand myCommand = (PresetLockCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));

			// Memory and kind are derived by the same Extensions2 helpers used for listing,
			// playing and storing.
			PresetManagement.Memories memoryTarget = Extensions2.GetMemoryTarget((PresetLockCommand)command);
			PresetManagement.Kinds kindTarget = Extensions2.GetKindTarget((PresetLockCommand)command);

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.PresetManagement,
						presetManagement = new PresetManagement
						{
							type = PresetManagement.Types.Action,
							presetAction = new PresetManagement.PresetAction
							{
								action = PresetManagement.PresetAction.Actions.Lock,
								kind = kindTarget,
								memory = memoryTarget,
								memory_dest = memoryTarget,
								name = myCommand.Password,
								slotId = myCommand.SlotNumber
							}
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Mirrors the lock handler with the Unlock action, again sending Password through the name
		/// field together with the slot number.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandlePresetUnlockCommand(FlexaConversionContext context, Command command)
		{
			PresetUnlockCommand myCommand = (PresetUnlockCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(30));
			PresetManagement.Memories memoryTarget = Extensions2.GetMemoryTarget((PresetUnlockCommand)command);
			PresetManagement.Kinds kindTarget = Extensions2.GetKindTarget((PresetUnlockCommand)command);

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.PresetManagement,
						presetManagement = new PresetManagement
						{
							type = PresetManagement.Types.Action,
							presetAction = new PresetManagement.PresetAction
							{
								action = PresetManagement.PresetAction.Actions.Unlock,
								kind = kindTarget,
								memory = memoryTarget,
								memory_dest = memoryTarget,
								name = myCommand.Password,
								slotId = myCommand.SlotNumber
							}
						}
					}
				}
			};

			yield return request;
		}

		/// <summary>
		/// Stores the current state as a named preset in a slot; its 50-second timeout is the
		/// longest fixed one in this file.
		/// </summary>
		private static IEnumerable<OutgoingMessage> HandlePresetStoreCommand(FlexaConversionContext context, Command command)
		{
			PresetStoreCommand myCommand = (PresetStoreCommand)command;
			OutgoingRequest request = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
			request.SetTimeout(TimeSpan.FromSeconds(50));
			// Source and destination memory are the same target, as for the other preset actions.
			PresetManagement.Memories memoryTarget = Extensions2.GetMemoryTarget((PresetStoreCommand)command);
			PresetManagement.Kinds kindTarget = Extensions2.GetKindTarget((PresetStoreCommand)command);

			request.Content = new Envelope
			{
				payload = new Payload
				{
					type = Payload.Type.Specialaction,
					specialAction = new global::Flexa.Protocol.SpecialAction
					{
						type = global::Flexa.Protocol.SpecialAction.Type.PresetManagement,
						presetManagement = new PresetManagement
						{
							type = PresetManagement.Types.Action,
							presetAction = new PresetManagement.PresetAction
							{
								action = PresetManagement.PresetAction.Actions.Store,
								kind = kindTarget,
								memory = memoryTarget,
								memory_dest = memoryTarget,
								name = myCommand.PresetName,
								slotId = myCommand.SlotNumber
							}
						}
					}
				}
			};

			yield return request;
		}
	}
}
