/*
 * Turns generic commands into Adau request messages and turns request/response pairs back into
 * operations, through two static registries shared by every instance. Convert(context, command)
 * looks up a handler by the command's exact runtime type. Each handler addresses its requests to
 * the remote entity's ProtocolId and stamps each one with a message id from GetUniqueMessageId.
 * Convert(context, outgoing, incoming) first checks that a response matches its request, then
 * accepts, updates discovery info or dispatches to a handler keyed by GetOperationKey. The static
 * constructor builds the discovery message sets and creates both registries before
 * InitializeCommandsRegistry and InitializeOperationsRegistry run.
 */
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace DalroVio.Audio.Protocols.Adau
{
    using Commands = Common.Adau.Commands;
    using Operations = Common.Operations;
    using CommonAdau = Common.Adau;
    using Entities;
    using Network;
    using Network.Messages;

    public partial class AdauProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Single broadcast discovery request to peer "FF", built once in the static constructor
        /// and shared by all instances.
        /// </summary>
        private static readonly OutgoingMessage[] m_DiscoveryMessageEth;
        /// <summary>
        /// One discovery request for each serial peer id from 1 to 100, built once in the static
        /// constructor.
        /// </summary>
        private static readonly OutgoingMessage[] m_DiscoveryMsgsCom;
        /// <summary>
        /// Empty message array, built once so every caller shares the same instance instead of
        /// allocating a new one.
        /// </summary>
        private static readonly OutgoingMessage[] m_NoDiscoveryMessages;
        /// <summary>
        /// Maps a command's exact runtime type to the handler that builds its requests; a subclass
        /// of a registered type finds no entry.
        /// </summary>
        private static readonly Dictionary<Type, CommandHandlerCallback> m_CommandsRegistry;
        /// <summary>
        /// Maps an integer key from GetOperationKey to the handler for a response; besides
        /// initialization, HandleCRCFirmwareCommand also adds entries at run time.
        /// </summary>
        private static readonly Dictionary<int, OperationHandlerCallback> m_OperationsRegistry;
        //Command handlers
        #region Command Handlers
        private static IEnumerable<OutgoingMessage> HandleGetAllUiParametersCommand(AdauConversionContext context, Command command)
        {
            // Because the handler is an iterator, this cast runs only on first enumeration, so a
            // wrong command type throws InvalidCastException there and not when Convert is called.
            var typedCommand = (Commands.GetAllUiParameters)command;

            // GetUniqueMessageId runs during enumeration, so enumerating the result twice builds a
            // second request with a new id.
            yield return new GetAllUiParametersRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetLockingParametersCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetLockingParametersCommand)command;

            yield return new GetLockingParametersRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetIndex);
        }

        private static IEnumerable<OutgoingMessage> HandleSetLockingParametersCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetLockingParametersCommand)command;

            // The locking data is turned into an array when the request is built, not when it is
            // sent.
            yield return new SetLockingParametersRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.Locking.Data.ToArray());
        }

        private static IEnumerable<OutgoingMessage> HandleSetDiscoveryStringCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetDiscoveryString)command;

            yield return new SetDiscoveryStringRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.DiscoveryString);
        }

        private static IEnumerable<OutgoingMessage> HandleSetCustomParameterCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetCustomParameter)command;

            yield return new SetCustomParameterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.Offset, typedCommand.Size, typedCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetPresetNameCommand(AdauConversionContext context, Command command)
        {
            Commands.SetPresetName typedCommand = (Commands.SetPresetName)command;

            yield return new SetPresetNameRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetName);
        }

        /// <summary>
        /// Splits data into 100-byte chunks and yields one GenericRCPRequest per chunk, each with a
        /// single write collection at the chunk's absolute address; empty data yields nothing.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GenerateWriteMessages(AdauConversionContext context, uint moduleId, uint baseAddress, uint offset, byte[] data)
        {
            var peerId = context.RemoteEntity.ProtocolId;

            // Counts only the full 100-byte chunks; any shorter tail is sent by the block below.
            var numMessages = data.Length / 100;

            // The write address is baseAddress plus offset, and each chunk adds its own cursor.
            // For 250 bytes, chunks go to start+0 and start+100 with 100 bytes each, and then to
            // start+200 with 50 bytes.
            var startAddress = (baseAddress + offset);
            var cursor = 0;

            for (var i = 0; i < numMessages; i++, cursor += 100)
            {
                yield return new GenericRCPRequest(peerId, context.GetUniqueMessageId(), moduleId, new Common.BaseRCPParametersCollection[] { new Common.RCPWriteParametersCollection(startAddress + (uint)cursor, data.ToSubArray(cursor, 100)) });
            }

            // A nonzero remainder becomes one shorter final chunk, written at the cursor reached
            // after the full chunks.
            var remainingBytes = data.Length % 100;
            if (remainingBytes > 0)
            {
                yield return new GenericRCPRequest(peerId, context.GetUniqueMessageId(), moduleId, new Common.BaseRCPParametersCollection[] { new Common.RCPWriteParametersCollection(startAddress + (uint)cursor, data.ToSubArray(cursor, remainingBytes)) });
            }
        }

        private static IEnumerable<OutgoingMessage> HandleSetAllUiParametersCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetAllUiParameters)command;

            // Convert never passes a null command, so this test matters only if the handler is
            // called directly with null; it then yields no messages.
            if (typedCommand != null)
            {
                // The stream lives inside the iterator and is disposed when enumeration completes
                // or the enumerator is disposed.
                using (var memoryStream = new MemoryStream())
                {
                    // Aux parameters use base 0xF85E and the others use 0x10000; Address.Compute
                    // combines this base with the module id, and GenerateWriteMessages then gets
                    // offset 0.
                    var baseAddress = (uint)(typedCommand.IsAux ? 0xF85E : 0x10000);
                    typedCommand.UiParameters.Encode(memoryStream);

                    // The encoded parameter block is sent as consecutive 100-byte writes starting
                    // at the computed address.
                    foreach (var outgoingMessage in GenerateWriteMessages(context, typedCommand.ModuleId, Address.Compute(typedCommand.ModuleId, baseAddress), 0, memoryStream.ToArray()))
                    {
                        yield return outgoingMessage;
                    }
                }
            }
        }

        private static IEnumerable<OutgoingMessage> HandleSetPresetAuxCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetPresetAuxCommand)command;

            if (typedCommand != null)
            {
                // The raw preset entry bytes are written in 100-byte chunks starting at
                // Address.Compute(module, 0xD000).
                foreach (var outgoingMessage in GenerateWriteMessages(context, typedCommand.ModuleId, Address.Compute(typedCommand.ModuleId, 0xD000u), 0, typedCommand.PresetEntry))
                {
                    yield return outgoingMessage;
                }
            }
        }

        private static IEnumerable<OutgoingMessage> HandleCRCPresetCommand(AdauConversionContext context, Command command)
        {
            Commands.CrcPresetCommand typedCommand = (Commands.CrcPresetCommand)command;

            yield return new CRCPresetRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNo, typedCommand.FullPreset);
        }

        private static IEnumerable<OutgoingMessage> HandleSetCmdScriviPresetCommand(AdauConversionContext context, Command command)
        {
            Commands.SetCmdScriviPresetCommand typedCommand = (Commands.SetCmdScriviPresetCommand)command;

            yield return new SetCmdScriviPresetRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNo, typedCommand.Direction);
        }

        private static IEnumerable<OutgoingMessage> HandleSetCmdScriviFirmwareCommand(AdauConversionContext context, Command command)
        {
            Commands.SetCmdScriviFirmwareCommand typedCommand = (Commands.SetCmdScriviFirmwareCommand)command;

            yield return new SetCmdScriviFirmwareRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        /// <summary>
        /// Unlike the other handlers, this one is not an iterator: it builds every chunk and draws
        /// every message id when it is called, and returns a ready list.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetFirmwareCommand(AdauConversionContext context, Command command)
        {
            Commands.SetFirmwareCommand typedCommand = (Commands.SetFirmwareCommand)command;

            var list = new List<SetFirmwareRequest>();
            var firmware = typedCommand.FirmwareData;

            var arrayList = new List<byte[]>();

            // Rounds up to whole 100-byte pieces. For 250 bytes this gives 2, and the remainder of
            // 50 raises it to 3, with pieces of 100, 100 and 50 bytes.
            var numberOfArrays = firmware.Length / 100;

            if (firmware.Length % 100 != 0)
            {
                numberOfArrays += 1;
            }

            for (var arrayIndex = 0; arrayIndex < numberOfArrays; arrayIndex++)
            {
                byte[] partialFirmwareArray;

                // Every piece but the last is 100 bytes. The last piece holds the remainder, or a
                // full 100 bytes when the length divides evenly.
                if (arrayIndex < numberOfArrays - 1)
                {
                    partialFirmwareArray = new byte[100];
                }
                else
                {
                    partialFirmwareArray = new byte[firmware.Length % 100 != 0 ? firmware.Length % 100 : 100];
                }

                for (var elementIndex = 0; elementIndex < partialFirmwareArray.Length; ++elementIndex)
                {
                    // Copies from the piece's start in the firmware; for the third piece of 250
                    // bytes that is indexes 200 to 249.
                    partialFirmwareArray[elementIndex] = firmware[arrayIndex * 100 + elementIndex];
                }

                // Offset is relative to the firmware start (0, 100, 200, …), not a device address,
                // and each piece gets its own message id.
                var message = new SetFirmwareRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId)
                {
                    Offset = (UInt32)arrayIndex * 100,
                    FirmwarePartialData = partialFirmwareArray
                };

                list.Add(message);
                arrayList.Add(message.FirmwarePartialData);
            }
            // Empty firmware gives zero pieces and an empty list.
            return list;
        }

        private static IEnumerable<OutgoingMessage> HandleGetPresetDataCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetPresetDataCommand)command;

            yield return new GetPresetDataRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNum, typedCommand.Offset, typedCommand.Length);
        }

        private static IEnumerable<OutgoingMessage> HandleGetCurrentPresetIdCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetCurrentPresetIdCommand)command;

            yield return new GetCurrentPresetIdRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetCurrentPresetNameCommand(AdauConversionContext context, Command command)
        {
            Commands.GetCurrentPresetNameCommand typedCommand = (Commands.GetCurrentPresetNameCommand)command;

            yield return new GetCurrentPresetNameRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNo);
        }

        private static IEnumerable<OutgoingMessage> HandleGetCurrentPresetDTCommand(AdauConversionContext context, Command command)
        {
            Commands.GetCurrentPresetDTCommand typedCommand = (Commands.GetCurrentPresetDTCommand)command;

            yield return new GetCurrentPresetDTRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNo);
        }

        private static IEnumerable<OutgoingMessage> HandleCRCFirmwareCommand(AdauConversionContext context, Command command)
        {
            Commands.CRCFirmwareCommand typedCommand = (Commands.CRCFirmwareCommand)command;

            // Builds the key from collection ID 0x43, the address from Address.Compute(module,
            // 0x20000) and the requested size. Each distinct module and size pair adds one entry.
            if(!m_OperationsRegistry.TryGetValue(GetOperationKey(new KeyFields[] { new KeyFields(0x43, Address.Compute(typedCommand.ModuleId, 0x20000u), typedCommand.Size) }), out var callback))
            {
                // The handler is registered before the request is yielded, so the key exists
                // before the request can be sent and its response is routed in Convert through
                // GetOperationKey.
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields[] { new KeyFields(0x43, Address.Compute(typedCommand.ModuleId, 0x20000u), typedCommand.Size) }), HandleCRCFirmwareOperation);
            }

            yield return new CRCFirmwareRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.Size);
        }
        #endregion

        private static IEnumerable<OutgoingMessage> HandleSetCmdCambiaPresetCommand(AdauConversionContext context, Command command)
        {
            Commands.SetActivePresetCommand typedCommand = (Commands.SetActivePresetCommand)command;

            yield return new SetCmdCambiaPresetRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.PresetNum);
        }

        private static IEnumerable<OutgoingMessage> HandleGetMuteCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetMuteCommand)command;

            yield return new GetMuteSwRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleSetMuteCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetMuteCommand)command;

            // Value is set through an initializer after construction, not passed to the
            // constructor.
            yield return new SetMuteSwRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId) { Value = typedCommand.Value };
        }

        private static IEnumerable<OutgoingMessage> HandleGetBoardSerialCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetBoardSerial)command;

            yield return new GetBoardSerialRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleSetBoardSerialCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetBoardSerial)command;

            yield return new SetBoardSerialRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId, typedCommand.BoardSerial);
        }

        private static IEnumerable<OutgoingMessage> HandleGetCmdPowerSupplyControlCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetPowerSupplyStatusCommand)command;

            yield return new GetCmdPowerSupplyControlRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleSetCmdPowerSupplyControlCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetPowerSupplyStatusCommand)command;

            // PowerOn is copied from the command through an initializer after construction.
            yield return new SetCmdPowerSupplyControlRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId) { PowerOn = typedCommand.PowerOn };
        }

        private static IEnumerable<OutgoingMessage> HandleSetCmdLedBlinkCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.SetCmdLedBlinkCommand)command;

            yield return new SetCmdLedBlinkRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetVUMeterCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetVUMeterCommand)command;

            yield return new GetVUMeterRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

		private static IEnumerable<OutgoingMessage> HandleGetFirmwareInfoCommand(AdauConversionContext context, Command command)
		{
			var typedCommand = (Commands.GetFirmwareInfoCommand)command;
			yield return new GetFirmwareInfoRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
		}
		
        private static IEnumerable<OutgoingMessage> HandleGetStatusCommand(AdauConversionContext context, Command command)
        {
            var typedCommand = (Commands.GetDeviceStatusCommand)command;

            yield return new GetDeviceStatusRequest(context.RemoteEntity.ProtocolId, context.GetUniqueMessageId(), typedCommand.ModuleId);
        }

        /// <summary>
        /// Runs once per process before first use, so the discovery arrays and registries are
        /// shared by every handler instance.
        /// </summary>
        static AdauProtocolHandler()
        {
            // For Ethernet, one request goes to "FF" with numeric id 10101 and MaxRetries set to
            // 0.
            m_DiscoveryMessageEth = new OutgoingMessage[] { new GetDiscoveryInfoRequest("FF", 10101, 0) { MaxRetries = 0 } };
            // For serial links, peer i gets a zero-padded text id: 1 becomes "01", 42 stays "42"
            // and 100 stays "100", since PadLeft only adds characters up to width 2.
            m_DiscoveryMsgsCom = Enumerable.Range(1, 100).Select(i => new GetDiscoveryInfoRequest(i.ToString().PadLeft(2, '0'), i, 0) { MaxRetries = 0 }).ToArray();
            m_NoDiscoveryMessages = new OutgoingMessage[] { };

            m_CommandsRegistry = new Dictionary<Type, CommandHandlerCallback>();
            // Both dictionaries are created here before the two initialization calls below run.
            m_OperationsRegistry = new Dictionary<int, OperationHandlerCallback>();

            InitializeCommandsRegistry();
            InitializeOperationsRegistry();
        }

        public string Name => "Adau PBus Protocol";

        public int Version => 1;

        /// <summary>
        /// Yields nothing when the response is null or not a BaseIncomingMessage. The request may
        /// be null or a non-Adau message, and then the matching checks are skipped.
        /// </summary>
        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var adauOutgoingMessage = outgoingMessage as BaseOutgoingMessage;
            var adauIncomingMessage = incomingMessage as BaseIncomingMessage;

            if (adauIncomingMessage != null)
            {
                if (adauOutgoingMessage != null)
                {
                    // A count mismatch yields one ReportReject and stops, so no further checks or
                    // handlers run for this pair.
                    if (adauOutgoingMessage.Collections.Count != adauIncomingMessage.Collections.Count)
                    {
                        yield return new Operations.ReportReject("Mismatching collections count");
                        yield break;
                    }

                    for (int i = 0; i < adauOutgoingMessage.Collections.Count; ++i)
                    {
                        var outgoingCollection = adauOutgoingMessage.Collections[i];
                        var incomingCollection = adauIncomingMessage.Collections[i];

                        // Pairs are compared by position. A request and response must agree on ID,
                        // Address and Size at every index; otherwise one ReportReject is yielded.
                        if (outgoingCollection.ID != incomingCollection.ID ||
                            outgoingCollection.Address != incomingCollection.Address ||
                            outgoingCollection.Size != incomingCollection.Size)
                        {
                            yield return new Operations.ReportReject("Mismatching collections");
                            yield break;
                        }
                    }
                }

                // A response whose collections all have ID 0x45 or 0x57 is accepted without a
                // handler. All returns true for an empty list, so a response with no collections
                // is also accepted.
                if (adauIncomingMessage.Collections.All(x => x.ID == 0x45 || x.ID == 0x57))
                {
                    yield return new Operations.ReportAccept();
                    yield break;
                }

                // The discovery case is tested after the accept check, so a discovery response
                // whose collections all carry the two IDs above is reported only as an accept.
                if (adauIncomingMessage is GetDiscoveryInfoResponse)
                {
                    var typedIncomingMessage = adauIncomingMessage as GetDiscoveryInfoResponse;
                    yield return new CommonAdau.Operations.UpdateDiscoveryInfoOperation(typedIncomingMessage.ModuleId, typedIncomingMessage.DiscoveryString, typedIncomingMessage.VendorString);

                }
                else if (m_OperationsRegistry.TryGetValue(GetOperationKey(adauIncomingMessage), out var callback))
                {
                    // The handler receives the request as cast above, which is null when no Adau
                    // request was paired; a response with no registered key yields nothing.
                    foreach (var element in callback(context, adauOutgoingMessage, adauIncomingMessage))
                    {
                        yield return element;
                    }
                }
            }
        }

        /// <summary>
        /// Yields nothing for a null array, and otherwise converts the entries lazily in order,
        /// concatenating each pair's operations.
        /// </summary>
        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries != null)
            {
                foreach (var operation in entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage)))
                {
                    yield return operation;
                }
            }
        }

        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            // A null command or an unregistered exact type yields no messages.
            if (command != null && m_CommandsRegistry.TryGetValue(command.GetType(), out var callback))
            {
                // The context must be an AdauConversionContext; any other type throws
                // InvalidCastException when the result is first enumerated.
                foreach (var message in callback((AdauConversionContext)context, command))
                {
                    yield return message;
                }
            }
        }
    }
}
