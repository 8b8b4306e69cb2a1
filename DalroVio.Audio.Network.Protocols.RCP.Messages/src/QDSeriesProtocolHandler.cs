/*
 * Translates between the application's commands and operations and the QD-series framed byte
 * protocol on serial and plain UDP links. A command is looked up by its exact type in one registry
 * and turned into request messages. Received bytes are cut into frames by Slice, parsed by
 * Translate using the byte at frame offset 3, and the parsed responses are mapped to operations
 * through a second type-keyed registry. The three registries are filled once in the constructor
 * and only read afterwards, while the discovery message arrays are static and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.QDSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    /// <summary>
    /// Implements support to the RCP protocol for the QD family.
    /// </summary>
    public sealed class QDSeriesProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Built once by the static constructor and returned as the same array instance on every
        /// call, one GetInformationRequest per serial address.
        /// </summary>
        private static readonly OutgoingMessage[] m_SerialDiscoveryMessages;
        /// <summary>
        /// Holds a single request addressed to "FF", used instead of scanning addresses when the
        /// link is UDP.
        /// </summary>
        private static readonly OutgoingMessage[] m_UdpDiscoveryMessages;
        /// <summary>
        /// Empty array returned whenever discovery should send nothing.
        /// </summary>
        private static readonly OutgoingMessage[] m_NoDiscoveryMessages;

        /// <summary>
        /// Slice returns null for any buffer shorter than this, before it looks for frames.
        /// </summary>
        public const int MINIMUM_RESPONSE_LENGTH = 7;

        /// <summary>
        /// Turns one command into the requests to send; the commands registry maps exact command
        /// types to these callbacks.
        /// </summary>
        private delegate IEnumerable<OutgoingMessage> OutgoingHandlerCallback(RemoteEntity entity, Command command);

        /// <summary>
        /// Maps a parsed response, together with the request that produced it, to operations; keyed
        /// by the response's runtime type.
        /// </summary>
        private delegate IEnumerable<Operation> IncomingHandlerCallback(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage);

        /// <summary>
        /// Builds a typed response from the slice of a frame; keyed by the byte at frame offset 3.
        /// </summary>
        private delegate IncomingMessage DataHandlerCallback(byte[] buffer, int offset, int count);

        private readonly Dictionary<Type, OutgoingHandlerCallback> m_CommandsRegistry;
        private readonly Dictionary<byte, DataHandlerCallback> m_MessagesRegistry;
        private readonly Dictionary<Type, IncomingHandlerCallback> m_OperationsRegistry;

        static QDSeriesProtocolHandler()
        {
            // Addresses run from 1 to 99 and are padded to two characters, so 5 becomes "05" and
            // 42 stays "42", giving 99 requests per serial discovery pass.
            var discoveryMessages = new List<OutgoingMessage>();
            for (var index = 1; index < 100; index++)
            {
                var message = new GetInformationRequest(index.ToString().PadLeft(2, '0'))
                {
                    MaxRetries = 0
                };

                discoveryMessages.Add(message);
            }

            m_SerialDiscoveryMessages = discoveryMessages.ToArray();

            var outgoingMessage = new GetInformationRequest("FF")
            {
                MaxRetries = 0
            };

            m_UdpDiscoveryMessages = new OutgoingMessage[] { outgoingMessage };

            m_NoDiscoveryMessages = new OutgoingMessage[0];
        }

        /// <summary>
        /// Each parser below only hands the frame slice to a response constructor; which id byte
        /// reaches which parser is set in InitializeMessagesRegistry.
        /// </summary>
        private static IncomingMessage GetStatusMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetStatusResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInformationMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetInformationResponse(buffer, offset, count);
        }

        private static IncomingMessage GenericMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GenericResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMetersMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetMetersResponse(buffer, offset, count);
        }

        private static IncomingMessage VoltagesStatusMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetVoltagesStatusResponse(buffer, offset, count);
        }

        private static IncomingMessage GetWaveSamplesMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetWaveSamplesResponse(buffer, offset, count);
        }

        private static IncomingMessage GetTurnOnCountMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetTurnOnCountResponse(buffer, offset, count);
        }

        private static IncomingMessage GetProtectionsCountMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetProtectionsCountResponse(buffer, offset, count);
        }

        private static IncomingMessage GetWorkingTimeMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetWorkingTimeResponse(buffer, offset, count);
        }

        private static IncomingMessage GetEventMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetEventResponse(buffer, offset, count);
        }

        private static IncomingMessage GetAverageTemperatureMessageHandler(byte[] buffer, int offset, int count)
        {
            return new GetAverageTemperatureResponse(buffer, offset, count);
        }

        /// <summary>
        /// Command handlers are iterators, so their bodies, casts included, run only when the
        /// caller enumerates the result; the cast cannot fail because the registry key is the
        /// command's exact type.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GetInformationCommandHandler(RemoteEntity entity, Command command)
        {
            var message = new GetInformationRequest(entity.ProtocolId)
            {
                MaxRetries = 0
            };

            yield return message;
        }

        private static IEnumerable<OutgoingMessage> GetStatusCommandHandler(RemoteEntity entity, Command command)
        {
            var outgoingMessage = new GetStatusRequest(entity.ProtocolId);
            yield return outgoingMessage;
        }

        private static IEnumerable<OutgoingMessage> SetChannelOutputAttenuationCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetChannelOutputAttenuation)command;
            // The attenuation is converted with QDConverter.FromOutputAttenuation before it goes
            // into the request, and UpdateStatusOperationHandler applies the reverse conversion on
            // the way back.
            yield return new SetChannelOutputAttenuationRequest(entity.ProtocolId, converted.Channel, QDConverter.FromOutputAttenuation(converted.OutputAttenuation));
        }

        private static IEnumerable<OutgoingMessage> SetOnOffCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetOnOff)command;
            yield return new SetDeviceOnOffRequest(entity.ProtocolId, converted.SetOn);
        }

        private static IEnumerable<OutgoingMessage> SetChannelMuteCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetChannelMute)command;
            yield return new SetChannelMuteRequest(entity.ProtocolId, converted.Channel, converted.Mute);
        }

        private static IEnumerable<OutgoingMessage> GetMetersCommandHandler(RemoteEntity entity, Command command)
        {
            var outgoingMessage = new GetMetersRequest(entity.ProtocolId);
            yield return outgoingMessage;
        }

        private static IEnumerable<OutgoingMessage> GetRecordedEventCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (GetRecordedEvent)command;
            // An Id of 65535 selects a last-event request; any other Id requests that event by
            // number.
            if (converted.Id == 65535)
            {
                yield return new GetLastEventRequest(entity.ProtocolId);
            }
            else
            {
                yield return new GetEventRequest(entity.ProtocolId, converted.Id);
            }
        }

        private static IEnumerable<OutgoingMessage> GetVoltagesCommandHandler(RemoteEntity entity, Command command)
        {
            var outgoingMessage = new GetVoltagesStatusRequest(entity.ProtocolId);
            yield return outgoingMessage;
        }

        private static IEnumerable<Operation> GenericReportOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            // A result of Ok yields ReportAccept; any other result yields ReportReject carrying
            // the result's description text.
            var genericResponse = (GenericResponse)message;
            if (genericResponse.Result == RequestResult.Ok)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject(genericResponse.Result.GetDescription());
            }
        }

        private static IEnumerable<Operation> UpdateInformationQDOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var converted = (GetInformationResponse)message;
            // Copies the four identity fields of the response into one UpdateInformation
            // operation.
            yield return new UpdateInformation(converted.UniqueId, converted.ModelId, converted.SerialNumber, converted.Release);
        }

        private static IEnumerable<Operation> UpdateStatusOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var converted = (GetStatusResponse)message;

            // Channels are built first because each module takes two of them; attenuations go
            // through QDConverter.ToOutputAttenuation.
            var channelsStatus = new ChannelStatus[converted.ChannelsCount];
            for (var index = 0; index < channelsStatus.Length; index++)
            {
                channelsStatus[index] = new ChannelStatus(QDConverter.ToOutputAttenuation(converted.OutputAttenuations[index]), converted.IsMuted[index], converted.Protections[index], converted.IsSignalPresent[index]);
            }

            var modulesStatus = new ModuleStatus[converted.ModulesCount];
            for (var index = 0; index < modulesStatus.Length; index++)
            {
                // Module i takes channels 2i and 2i+1, so with 2 modules and 4 channels module 0
                // gets channels 0 and 1 and module 1 gets 2 and 3; ChannelsCount must be at least
                // twice ModulesCount.
                modulesStatus[index] = new ModuleStatus(converted.IsModuleReady[index], converted.ModulesTemperature[index], new[] { channelsStatus[2 * index], channelsStatus[2 * index + 1] });
            }

            var audioDeviceStatus = new AudioDeviceStatus(converted.IsOn, converted.IsMainsPresent, modulesStatus);
            yield return new UpdateStatus(audioDeviceStatus);
        }

        private static IEnumerable<Operation> UpdateMetersOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var converted = (GetMetersResponse)message;

            var outputs = new List<byte[]>();
            var inputs = new List<byte[]>();
            // Voltage bytes are grouped in consecutive pairs, each pair becoming one two-byte
            // entry, so six output bytes give three entries; the index+1 read requires an even
            // count.
            for (var index = 0; index < converted.OutputVoltages.Count; index += 2)
            {
                outputs.Add(new byte[] { converted.OutputVoltages[index], converted.OutputVoltages[index + 1] });
            }

            for (var index = 0; index < converted.InputVoltages.Count; index += 2)
            {
                inputs.Add(new byte[] { converted.InputVoltages[index], converted.InputVoltages[index + 1] });
            }

            yield return new UpdateMeters(outputs, inputs);
        }

        private static IEnumerable<Operation> UpdateEventOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var converted = (GetEventResponse)message;
            var rcEvent = converted.Event;
            RecordedEventType recordedEventType;
            ChannelIdentifier? channel;
            // ExtractData derives the event kind and may also supply the channel; when it supplies
            // none, the channel stored in the event is used.
            if (RCEvent.ExtractData(rcEvent.Type, out recordedEventType, out channel))
            {
                if (!channel.HasValue)
                {
                    channel = rcEvent.Channel;
                }

                yield return new UpdateRecordedEvent(rcEvent.NextId, rcEvent.Time, channel.Value, recordedEventType);
            }
            else
            {
                // When the event type cannot be decoded, the sequence holds one null element
                // rather than being empty, and callers enumerating it receive that null.
                yield return null;
            }
        }

        /// <summary>
        /// Copies the four voltage lists and the clock states into arrays for VoltagesStatus.
        /// </summary>
        private static IEnumerable<Operation> UpdateVoltagesOperationHandler(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage message)
        {
            var converted = (GetVoltagesStatusResponse)message;
            var positiveAuxiliaryVoltages = new double[converted.PositiveAuxiliaryVoltages.Count];
            for (var index = 0; index < positiveAuxiliaryVoltages.Length; index++)
            {
                positiveAuxiliaryVoltages[index] = converted.PositiveAuxiliaryVoltages[index];
            }

            var negativeAuxiliaryVoltages = new double[converted.NegativeAuxiliaryVoltages.Count];
            for (var index = 0; index < negativeAuxiliaryVoltages.Length; index++)
            {
                negativeAuxiliaryVoltages[index] = converted.NegativeAuxiliaryVoltages[index];
            }

            var positiveBusVoltages = new double[converted.PositiveBusVoltages.Count];
            for (var index = 0; index < positiveBusVoltages.Length; index++)
            {
                positiveBusVoltages[index] = converted.PositiveBusVoltages[index];
            }

            var negativeBusVoltages = new double[converted.NegativeBusVoltages.Count];
            for (var index = 0; index < negativeBusVoltages.Length; index++)
            {
                // Only the negative bus values have their sign flipped here, so a reported 45
                // becomes -45.
                negativeBusVoltages[index] = -converted.NegativeBusVoltages[index];
            }

            var clockStates = new bool[converted.IsClockOk.Count];
            for (var index = 0; index < converted.IsClockOk.Count; index++)
            {
                clockStates[index] = converted.IsClockOk[index];
            }

            var result = new VoltagesStatus(positiveAuxiliaryVoltages, negativeAuxiliaryVoltages, positiveBusVoltages, negativeBusVoltages, clockStates);
            yield return new UpdateVoltages(result);
        }

        public int Version => 0;

        public string Name => "QD-series protocol";

        /// <summary>
        /// The dictionaries must exist before the Initialize calls, which add to them.
        /// </summary>
        public QDSeriesProtocolHandler()
        {
            m_MessagesRegistry = new Dictionary<byte, DataHandlerCallback>();
            m_CommandsRegistry = new Dictionary<Type, OutgoingHandlerCallback>();
            m_OperationsRegistry = new Dictionary<Type, IncomingHandlerCallback>();

            InitializeMessagesRegistry();
            InitializeCommandsRegistry();
            InitializeOperationsRegistry();
        }

        public bool Supports(LinkManager manager)
        {
            // Any serial link is accepted.
            if (manager is SerialLinkManager)
            {
                return true;
            }

            // UDP links are accepted unless the manager is also an HttpLinkManager or an
            // AnyInterfaceUdpLinkManager.
            if (manager is UdpLinkManager && !(manager is HttpLinkManager) && !(manager is AnyInterfaceUdpLinkManager))
            {
                return true;
            }

            return false;
        }

        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager linkManager)
        {
            // If KSeries is supported we'll discover it with the KSeries protocol
            foreach (var handler in protocolManager.Handlers.Values)
            {
                // If any handler registered with the protocol manager is a KSeriesProtocolHandler,
                // this handler sends no discovery at all, on any link.
                if (handler is KSeriesProtocolHandler)
                {
                    return m_NoDiscoveryMessages;
                }
            }

            // Serial links get the 99-address scan; UDP links get the single "FF" request;
            // anything else gets the empty array.
            if (linkManager is SerialLinkManager)
            {
                return m_SerialDiscoveryMessages;
            }

            if (linkManager is UdpLinkManager)
            {
                return m_UdpDiscoveryMessages;
            }

            return m_NoDiscoveryMessages;
        }

        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            // Unlike GetProbeMessage, this returns null for link managers that are neither serial
            // nor UDP.
            if (manager is SerialLinkManager || manager is UdpLinkManager)
            {
                var outgoingMessage = new GetInformationRequest(entity.ProtocolId)
                {
                    MaxRetries = 0
                };

                return outgoingMessage;
            }

            return null;
        }

        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
        {
            // A buffer below the minimum gives null, whereas a long enough buffer with no valid
            // frame gives an empty array.
            if (count < MINIMUM_RESPONSE_LENGTH)
            {
                return null;
            }

            var entries = new List<HandleableEntry>();
            var maxOffset = offset + count;
            var headerOffset = -1;
            // Frames are found by scanning for start and end bytes; only complete, checked frames
            // are returned.
            for (var index = offset; index < maxOffset; index++)
            {
                switch (buffer[index])
                {
                    // 0x02 marks a frame start; a later 0x02 before any 0x03 replaces the earlier
                    // start, dropping the bytes between them.
                    case 0x02:
                        headerOffset = index;
                        break;
                    case 0x03:
                        {
                            var packetOffset = index;
                            // An 0x03 seen with no pending start is ignored.
                            if (headerOffset != -1)
                            {
                                // The length covers both markers: a start at index 10 and an end
                                // at 16 give 7 bytes.
                                var length = packetOffset - headerOffset + 1;
                                // A frame is kept only if it has at least 5 bytes, IsQDSeriesData
                                // accepts it and its checksum verifies; otherwise it is skipped
                                // silently.
                                if (length >= 5 && Utilities.IsQDSeriesData(buffer, headerOffset, length) && Utilities.VerifyChecksum(buffer, headerOffset, length))
                                {
                                    entries.Add(new HandleableEntry(this, buffer, headerOffset, length));
                                }

                                // The start is cleared whether or not the frame was kept, so the
                                // next frame needs a fresh 0x02.
                                headerOffset = -1;
                            }

                            break;
                        }
                }
            }

            // Bytes after the last 0x03, such as a frame still arriving, are not reported in the
            // result.
            return entries.ToArray();
        }

        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            // Lookup uses the exact runtime type, so a subclass of a registered command is not
            // matched and yields null.
            if (!m_CommandsRegistry.TryGetValue(command.GetType(), out var callback))
            {
                return null;
            }

            return callback(context.RemoteEntity, command);
        }

        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // A response type with no entry yields null rather than an empty sequence.
            if (!m_OperationsRegistry.TryGetValue(incomingMessage.GetType(), out var callback))
            {
                return null;
            }

            return callback(context.RemoteEntity, outgoingMessage, incomingMessage);
        }

        /// <summary>
        /// As an iterator, nothing is converted until the result is enumerated; a null entries
        /// array yields an empty sequence.
        /// </summary>
        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries != null)
            {
                // Null results from unsupported response types are replaced with empty sequences,
                // so such entries add no operations instead of failing the whole batch.
                var operations = entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage) ?? Enumerable.Empty<Operation>());
                foreach (var operation in operations)
                {
                    yield return operation;
                }
            }
        }

        public IncomingMessage Translate(Link link, HandleableEntry entry)
        {
            var buffer = entry.Data;
            var offset = entry.Offset;
            var count = entry.Count;
            // The message id is the fourth byte of the frame, counted from the start marker found
            // by Slice.
            var id = buffer[offset + 3];

            if (m_MessagesRegistry.TryGetValue(id, out var callback))
            {
                // An unregistered id yields null.
                return callback(buffer, offset, count);
            }

            return null;
        }

        public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            // Always returns an information request, whatever the link manager.
            return new GetInformationRequest(entity.ProtocolId)
            {
                MaxRetries = 0
            };
        }

        public ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }

        private void InitializeCommandsRegistry()
        {
            // Dictionary.Add throws on a duplicate key, so each command type may be registered
            // only once.
            m_CommandsRegistry.Add(typeof(GetInformation), GetInformationCommandHandler);
            m_CommandsRegistry.Add(typeof(GetStatus), GetStatusCommandHandler);
            m_CommandsRegistry.Add(typeof(SetChannelOutputAttenuation), SetChannelOutputAttenuationCommandHandler);
            m_CommandsRegistry.Add(typeof(SetOnOff), SetOnOffCommandHandler);
            m_CommandsRegistry.Add(typeof(SetChannelMute), SetChannelMuteCommandHandler);
            m_CommandsRegistry.Add(typeof(GetMeters), GetMetersCommandHandler);
            m_CommandsRegistry.Add(typeof(GetRecordedEvent), GetRecordedEventCommandHandler);
            m_CommandsRegistry.Add(typeof(GetVoltages), GetVoltagesCommandHandler);
        }

        private void InitializeOperationsRegistry()
        {
            // The wave samples, turn-on count, protection count, working time and average
            // temperature responses have no entry here, so Convert returns null for them.
            m_OperationsRegistry.Add(typeof(GenericResponse), GenericReportOperationHandler);
            m_OperationsRegistry.Add(typeof(GetInformationResponse), UpdateInformationQDOperationHandler);
            m_OperationsRegistry.Add(typeof(GetStatusResponse), UpdateStatusOperationHandler);
            m_OperationsRegistry.Add(typeof(GetMetersResponse), UpdateMetersOperationHandler);
            m_OperationsRegistry.Add(typeof(GetEventResponse), UpdateEventOperationHandler);
            m_OperationsRegistry.Add(typeof(GetVoltagesStatusResponse), UpdateVoltagesOperationHandler);
        }

        private void InitializeMessagesRegistry()
        {
            // Many ids share GenericMessageHandler and two ids share GetEventMessageHandler; each
            // id byte may appear only once, since Add throws on duplicates.
            m_MessagesRegistry.Add(0x53, GetStatusMessageHandler);
            m_MessagesRegistry.Add(0x49, GetInformationMessageHandler);
            m_MessagesRegistry.Add(0x3F, GenericMessageHandler);
            m_MessagesRegistry.Add(0x4C, GetMetersMessageHandler);
            m_MessagesRegistry.Add(0x54, VoltagesStatusMessageHandler);
            m_MessagesRegistry.Add(0x70, GenericMessageHandler);
            m_MessagesRegistry.Add(0x63, GenericMessageHandler);
            m_MessagesRegistry.Add(0x72, GenericMessageHandler);
            m_MessagesRegistry.Add(0x6D, GenericMessageHandler);
            m_MessagesRegistry.Add(0x76, GenericMessageHandler);
            m_MessagesRegistry.Add(0x77, GenericMessageHandler);
            m_MessagesRegistry.Add(0x6C, GenericMessageHandler);
            m_MessagesRegistry.Add(0x74, GenericMessageHandler);
            m_MessagesRegistry.Add(0x64, GetWaveSamplesMessageHandler);
            m_MessagesRegistry.Add(0x65, GenericMessageHandler);
            m_MessagesRegistry.Add(0x69, GenericMessageHandler);
            m_MessagesRegistry.Add(0x66, GenericMessageHandler);
            m_MessagesRegistry.Add(0x41, GetTurnOnCountMessageHandler);
            m_MessagesRegistry.Add(0x50, GetProtectionsCountMessageHandler);
            m_MessagesRegistry.Add(0x4E, GetWorkingTimeMessageHandler);
            m_MessagesRegistry.Add(0x55, GetEventMessageHandler);
            m_MessagesRegistry.Add(0x45, GetEventMessageHandler);
            m_MessagesRegistry.Add(0x42, GetAverageTemperatureMessageHandler);
        }
    }
}
