/*
 * Converts between SDK commands and Flexa protocol v1 protobuf messages, in both directions. The
 * static constructor binds the V1 helpers and then fills static dictionaries that every instance
 * shares: one maps a command's runtime type to a command handler, one maps an envelope payload
 * type to an operation handler, and two more map readings and special-action subtypes to their
 * handlers. On the way out, Convert looks up the command's exact type, runs its handler and stamps
 * each resulting message with the context's client id. On the way in, Slice turns a received byte
 * span into at most one entry: either a status request matched by fixed byte values, or a decoded
 * Envelope that has a payload. Convert then routes an incoming message's Envelope through
 * HandleOperations by its payload type.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Protocols.Flexa.v1.Messages;
using Flexa.Protocol;
using ProtoBuf;

namespace DalroVio.Audio.Protocols.Flexa
{

    /// <summary>
    /// Flexa Protocol Handler implementation for Flexa protocol v1
    /// </summary>
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        private static readonly string[] m_lockDeviceKeys = new string[] {
            "TruePowerLimiter", "CurrentLimiterRMS", "CurrentClamp", "ClipLimiter", "ThermalLimiter",
            "VoltageLimiterRMS", "PeakLimiter", "Feedloop", "IIR", "DynamicEq"
        };
        private static readonly Dictionary<string, Stopwatch> m_ProfilingWriteRoundTrip = new Dictionary<string, Stopwatch>();
        /// <summary>
        /// Keyed by exact runtime type, because Convert looks up command.GetType(). A subclass of a
        /// registered command is therefore not found unless it is registered itself, and Convert
        /// yields no messages for it.
        /// </summary>
        private static readonly Dictionary<Type, CommandHandlerCallback> m_commandsRegistry = new Dictionary<Type, CommandHandlerCallback>();
        /// <summary>
        /// Keyed by the Envelope's payload.type. HandleOperations throws InvalidDataException for
        /// any payload type that has no entry here.
        /// </summary>
        private static readonly Dictionary<global::Flexa.Protocol.Payload.Type, OperationHandlerCallback> m_operationsRegistry = new Dictionary<global::Flexa.Protocol.Payload.Type, OperationHandlerCallback>();
        /// <summary>
        /// Keyed by the readings subtype. It is filled in InitializeOperationsRegistry alongside
        /// the registration of the Readings payload handler.
        /// </summary>
        private static readonly Dictionary<global::Flexa.Protocol.Readings.Type, OperationHandlerCallback> m_readingsOperationsRegistry = new Dictionary<global::Flexa.Protocol.Readings.Type, OperationHandlerCallback>();
        /// <summary>
        /// Keyed by the special-action subtype. It is filled in InitializeOperationsRegistry
        /// alongside the registration of the Specialaction payload handler.
        /// </summary>
        private static readonly Dictionary<global::Flexa.Protocol.SpecialAction.Type, OperationHandlerCallback> m_specialActionsOperationsRegistry = new Dictionary<global::Flexa.Protocol.SpecialAction.Type, OperationHandlerCallback>();

        /// <summary>
        /// Static so the version can be read without an instance; the Version override returns this
        /// value, and Name embeds it.
        /// </summary>
        public static int ProtocolVersion => 1;

        public override int Version => ProtocolVersion;
        public override string Name => $"Flexa Protobuf Protocol Handler V{Version}";

        /// <summary>
        /// Runs once, before the type is first used. The V1 helpers are bound before the registries
        /// are filled. Every registration uses Dictionary.Add, which throws ArgumentException on a
        /// duplicate key. A repeated key in either Initialize method would therefore make this
        /// constructor fail, and the whole type becomes unusable with a
        /// TypeInitializationException.
        /// </summary>
        static FlexaProtocolHandlerV1()
        {
            // Bind helpers for style V1
            DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.Init();

            // Initialize commands and operators registry
            InitializeCommandsRegistry();
            InitializeOperationsRegistry();
        }

        /// <summary>
        /// Initilialize operations registry, that link payload Type with the callback member content.operation
        /// </summary>
        private static void InitializeOperationsRegistry() {
            // Each top-level payload type maps to exactly one handler. Action, Alarm,
            // Specialaction and Readings are the payload types registered here.
            m_operationsRegistry.Add(global::Flexa.Protocol.Payload.Type.Action, HandlePayloadActionOperations);
            m_operationsRegistry.Add(global::Flexa.Protocol.Payload.Type.Alarm, HandleEventAlarmsOperation);
            m_operationsRegistry.Add(global::Flexa.Protocol.Payload.Type.Specialaction, HandlePayloadSpecialActionOperations);
            m_operationsRegistry.Add(global::Flexa.Protocol.Payload.Type.Readings, HandlePayloadReadingsOperations);
            // Register readings operations registry for the subtype content.readings.operation
            m_readingsOperationsRegistry.Add(global::Flexa.Protocol.Readings.Type.Heartbeat, HandleHertbeatOperations);
            // The readings subtypes Heartbeat, Meters and Slows each get their own handler in the
            // readings sub-registry.
            m_readingsOperationsRegistry.Add(global::Flexa.Protocol.Readings.Type.Meters, HandleEventReadingsMetersOperation);
            m_readingsOperationsRegistry.Add(global::Flexa.Protocol.Readings.Type.Slows, HandleEventReadingsSlowsOperation);
            // Register special action registry for the subtype content.specialaction.operation
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.Login, HandleAuthenticationOperation);
            // Every special-action subtype registered below gets exactly one handler. A new
            // subtype needs its own line here.
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.Logout, HandleLogoutResponseOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.Copy, HandleSpecialActionCopyOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.PresetManagement, HandlePresetOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.DeviceManagement, HandleDeviceOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.LockManagement, HandleLockOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.GetLiveImpedance, HandleGetLiveImpedanceOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.ResetLiveImpedance, HandleResetLiveImpedanceOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.SetTime, HandleSetTimeOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.GetListSp, HandleGetSpPresetListOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.RemoveSp, HandleDeleteSpPresetOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.LockSp, HandleSetLockSpPresetOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.LoadSp, HandleLoadSpOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.ResetLive, HandleResetLiveOperation);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.GetListPlay, HandleGetListPlayOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.RemovePlay, HandleRemovePlayOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.ArmPlay, HandleArmPlayOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.SetBridgeMode, HandleSetBridgeModeOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.ReadAudinateInfo, HandleGetDanteInfoOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement, HandleNetwotkingManagementOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.ReadAudinateFirmware, HandleGetAvailableDanteFirmwareOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.LoadAudinateFirmware, HandleLoadDanteFirmwareOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.NetworkStatus, HandleNetworkStatusOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.SetAudinate, HandleSetAudinateOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.AnyCommand, HandleAnyCommandOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.GetDiscovery, HandleGetDiscoveryOperations);
            // The two load-impedance handlers are named with a lower-case initial, and they must
            // be referenced exactly as spelled.
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.StartLoadImpedance, handleStartLoadImpedanceOperations);
            m_specialActionsOperationsRegistry.Add(global::Flexa.Protocol.SpecialAction.Type.GetLoadImpedance, handleGetLoadImpedanceOperations);
        }

        /// <summary>
        /// Initilialize commands registry, that link SDK command type with his protocol Flexa handler callback.
        /// </summary>
        private static void InitializeCommandsRegistry()
        {
            // Register commands handlers where the handler is only the name of the command
            m_commandsRegistry.Add(typeof(LoginCommand), HandleLoginCommand);
            // Login and logout commands each map to a dedicated handler rather than to the shared
            // setter handler.
            m_commandsRegistry.Add(typeof(LogoutCommand), HandleLogoutCommand);

            // Register commands handlers that set values
            m_commandsRegistry.Add(typeof(SetGain), HandleSetValueCommand);
            // Most setter command types share HandleSetValueCommand, which receives each of them
            // as a plain Command. Adding a new setter type therefore only needs a line here, as
            // long as that handler can build a message for it.
            m_commandsRegistry.Add(typeof(SetMute), HandleSetValueCommand);
            // This MultiCommand comes from the _Amplifier commands namespace and has its own
            // handler, HandleMultiSetCommand.
            m_commandsRegistry.Add(typeof(DalroVio.Audio.Common._Amplifier.Commands.MultiCommand), HandleMultiSetCommand);
            m_commandsRegistry.Add(typeof(SetDelay), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetPolarity), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetEnable), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetFrequency), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlope), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlopeInt), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlopeUInt), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetAlignment), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetQ), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetType), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTypeUint), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTypeShort), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetEnumValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetIntValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetUIntValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetStringValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleArrayValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetIntRawValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetStringRawValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleRawValue), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetRawEnable), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleArrayRawValue), HandleSetValueCommand);
            // The key is the closed generic type SetLockerCode<string>. Because lookup is by exact
            // type, a SetLockerCode with any other type argument is not converted.
            m_commandsRegistry.Add(typeof(SetLockerCode<string>), HandleSetLockerCodeCommand);
            m_commandsRegistry.Add(typeof(SetLockerLocked), HandleSetLockerLockedCommand);
            m_commandsRegistry.Add(typeof(SetLockerUnlocked), HandleSetLockerUnlockedCommand);
            m_commandsRegistry.Add(typeof(SetLockConfigCommand), HandleSetLockConfigCommand);
            m_commandsRegistry.Add(typeof(SetDeviceConfigCommand), HandleSetDeviceConfigCommand);
            m_commandsRegistry.Add(typeof(SetThreshold), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTaps), HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSampleRate), HandleSetValueCommand);

            // Register commands handlers that read values and run device operations
            m_commandsRegistry.Add(typeof(GetValuesCommand), HandleGetValuesCommand);
            m_commandsRegistry.Add(typeof(GetValueCommand), HandleGetValueCommand);
            // Several getter command types share HandleGetValueCommand, in the same way the
            // setters share one handler.
            m_commandsRegistry.Add(typeof(GetMacAddressCommand), HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(GetThresholds), HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(GetRawValueCommand), HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(GetFirmwareVersion), HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(GetPresetListCommand), HandleGetPresetListCommand);
            m_commandsRegistry.Add(typeof(GetLiveImpedanceCommand), HandleGetLiveImpedanceCommand);
            m_commandsRegistry.Add(typeof(ResetLiveImpedanceCommand), HandleResetLiveImpedanceCommand);
            m_commandsRegistry.Add(typeof(SetTimeCommand), HandleSetTimeCommand);
            m_commandsRegistry.Add(typeof(PresetPlayCommand), HandlePresetPlayCommand);
            m_commandsRegistry.Add(typeof(PresetLockCommand), HandlePresetLockCommand);
            m_commandsRegistry.Add(typeof(PresetUnlockCommand), HandlePresetUnlockCommand);
            m_commandsRegistry.Add(typeof(PresetStoreCommand), HandlePresetStoreCommand);
            m_commandsRegistry.Add(typeof(PresetDeleteCommand), HandlePresetDeleteCommand);
            m_commandsRegistry.Add(typeof(SetFullNetworkConfigCommand), HandleSetFullNetworkConfigCommand);
            m_commandsRegistry.Add(typeof(SetEthernetConfigCommand), HandleSetEthernetConfigCommand);
            m_commandsRegistry.Add(typeof(SetWifiConfigCommand), HandleSetWifiConfigCommand);
            m_commandsRegistry.Add(typeof(SetWifiPowerCommand), HandleSetWifiPowerCommand);
            m_commandsRegistry.Add(typeof(SetNtpCommand), HandleSetNtpCommand);
            m_commandsRegistry.Add(typeof(GetDiscoveryCommand), HandleGetDiscoveryCommand);
            m_commandsRegistry.Add(typeof(HeartbeatCommand), HandleHeartbeatCommand);
            m_commandsRegistry.Add(typeof(Blink), HandleBlinkCommand);
            m_commandsRegistry.Add(typeof(GetSpeakerPresetListCommand), HandleGetSpPresetListCommand);
            m_commandsRegistry.Add(typeof(DeleteSpeakerPresetCommand), HandleDeleteSpPresetCommand);
            m_commandsRegistry.Add(typeof(SetLockSpeakerPresetCommand), HandleSetLockSpPresetCommand);
            m_commandsRegistry.Add(typeof(ResetLiveCommand), HandleResetLiveCommand);
            m_commandsRegistry.Add(typeof(RebootCommand), HandleRebootCommand);
            m_commandsRegistry.Add(typeof(GetListPlayCommand), HandleGetListPlayCommand);
            m_commandsRegistry.Add(typeof(RemovePlayCommand), HandleRemovePlayCommand);
            m_commandsRegistry.Add(typeof(ArmPlayCommand), HandleArmPlayCommand);
            m_commandsRegistry.Add(typeof(GetDanteInfoCommand), HandleGetDanteInfoCommand);
            m_commandsRegistry.Add(typeof(GetAvailableDanteFirmwareCommand), HandleGetAvailableDanteFirmwareCommand);
            m_commandsRegistry.Add(typeof(LoadDanteFirmwareCommand), HandleLoadDanteFirmwareCommand);
            m_commandsRegistry.Add(typeof(SetDanteInfoCommand), HandleSetDanteInfoCommand);
            m_commandsRegistry.Add(typeof(PatchDanteChannelCommand), HandlePatchDanteChannelCommand);
            m_commandsRegistry.Add(typeof(SetDanteTxLabelCommand), HandleSetDanteTxLabelCommand);
            m_commandsRegistry.Add(typeof(GetNetworkStatusCommand), HandleGetNetworkStatusCommand);
            m_commandsRegistry.Add(typeof(SetDanteNetworkConfigCommand), HandleSetDanteNetworkConfigCommand);
            m_commandsRegistry.Add(typeof(BlinkViaPilotToneCommand), HandleBlinkViaPilotToneCommand);
            m_commandsRegistry.Add(typeof(FlexaAnyCommand), HandleFlexaAnyCommand);
            m_commandsRegistry.Add(typeof(StartLoadImpedanceCommand), handleStartLoadImpedanceCommand);
            m_commandsRegistry.Add(typeof(GetLoadImpedanceCommand), handleGetLoadImpedanceCommand);
        }

        /// <summary>
        /// Returns null when count is below 6. Otherwise it returns an array holding zero or one
        /// entry for the span from offset for count bytes. For example, a 5-byte span gives null,
        /// while a 6-byte span that neither matches the status pattern nor decodes gives an empty
        /// array. Callers therefore have to treat null and an empty array as separate results.
        /// </summary>
        public override HandleableEntry[] Slice(DalroVio.Network.Abstraction.Link from, byte[] buffer, int offset, int count) {

            // The status-request check below reads buffer[offset + 2] and the last byte. This
            // guard keeps those indexes inside the span the caller passed in.
            if (count < 6) {
                // Do not handle message if less than 6 bytes.
                return null;
            }

            var entries = new List<HandleableEntry>();
            var messageSize = count;

            // Process only if at least 6 bytes for the flexa protocol.
            if (messageSize >= 6) {
                // A frame whose first three bytes and last byte match these fixed values is taken
                // as a status request. It is checked before any protobuf decoding, so such frames
                // never reach the deserializer. The entry covers the buffer from offset for count
                // bytes, and the flag true marks it as a status request.
                if ((buffer[offset + 2] == 68) && (buffer[offset] == Constants.STX) && (buffer[offset + 1] == 63) && (buffer[offset + messageSize - 1] == Constants.ETX)) {
                    // default status request
                    entries.Add(new FlexaHandleableEntry(this, buffer, offset, messageSize, true) {
                        Priority = HandleableEntry.HandleableEntryPriorityEnum.Normal
                    });
                }
                else {
                    // Deserialize data between offset and size LENGTH
                    Envelope e = null;
                    // The whole received span, from offset for count bytes, is decoded as one
                    // Envelope; one call yields at most one entry.
                    var sequence = new ReadOnlySequence<byte>(buffer, offset, messageSize);
                    // If Deserialize throws for any reason, e stays null. The frame then produces
                    // an empty array instead of an exception reaching the caller.
                    try {
                        e = Serializer.Deserialize<Envelope>(sequence);
                    }
                    catch (ProtoException) {
                    }
                    catch (Exception) {
                    }

                    // An Envelope that decodes but has no payload is dropped as well, because
                    // HandleOperations later reads e.payload.type.
                    if ((e != null) && (e.payload != null)) {
                        // The entry keeps the same buffer, offset and length along with the
                        // decoded Envelope. The flag false marks the entry as a normal message
                        // rather than a status request.
                        entries.Add(new FlexaHandleableEntry(this, buffer, offset, messageSize, false) {
                            Priority = HandleableEntry.HandleableEntryPriorityEnum.Normal,
                            Envelope = e
                        });
                    }
                }
            }

            // Holds one entry if either branch matched; otherwise it is an empty array.
            return entries.ToArray();
        }

        /// <summary>
        /// Handle payload operations response.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="e">The envelope to handle.</param>
        /// <returns>Returns a list of operations</returns>
        static private IEnumerable<Operation> HandleOperations(FlexaConversionContext context, Envelope e) {
            // Find operation handler associated to the command.
            OperationHandlerCallback handlerCallback = null;

            // The lookup uses only the top-level payload type. Any further dispatch on a subtype
            // is left to the handler found here.
            if (m_operationsRegistry.TryGetValue(e.payload.type, out handlerCallback)) {
                // The handler's sequence is returned as it is, with nothing added to it.
                return handlerCallback(context, e);
            }

            // This method is only reached through the iterator Convert below. That means the
            // exception is raised when the operations are first enumerated, not when Convert is
            // called.
            throw new InvalidDataException($"Payload type not supported {e.payload.type}");
        }

        /// <summary>
        /// The context carries the remote entity and the client id held by the base class. Convert
        /// later copies that id into every outgoing message built with this context.
        /// </summary>
        public override ConversionContext CreateConversionContext(RemoteEntity entity) {
            return new FlexaConversionContext(entity, FlexaProtocolHandlerBase.ClientId);
        }
        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. A null command, or
        /// a command type that has no registry entry, yields an empty sequence. The context is cast
        /// to FlexaConversionContext during enumeration, so any other context type fails there with
        /// InvalidCastException.
        /// </summary>
        public override IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command) {
            if (command != null) {
                // Find command handler associated to the command.
                if (!m_commandsRegistry.TryGetValue(command.GetType(), out var handlerCallback)) {
                    // An unregistered command type ends the sequence quietly, with no messages and
                    // no exception.
                    yield break;
                }

                // Execute the command handler.
                foreach (BaseOutgoingMessage outgoing in handlerCallback((FlexaConversionContext) context, command)) {
                    // Update the client id for the outgoing in order to filter the answer in handleable entry.
                    outgoing.Content.clientId = ((FlexaConversionContext) context).ClientId;
                    // The client id is written after the handler has built the message and just
                    // before it is yielded. Any client id the handler set is therefore overwritten
                    // by the context's own id.
                    yield return outgoing;
                }
            }
        }

        /// <summary>
        /// This is an iterator as well, so the dispatch below happens only when the caller
        /// enumerates the result.
        /// </summary>
        public override IEnumerable<Operation> Convert(ConversionContext context,
            OutgoingMessage outgoingMessage, IncomingMessage incomingMessage) {
            // Incoming messages that are not BaseIncomingMessage are handed to the base class
            // conversion unchanged.
            if (!(incomingMessage is BaseIncomingMessage message)) {
                foreach (var op in base.Convert(context, outgoingMessage, incomingMessage)) {
                    yield return op;
                }
            }
            else {
                // Content is the Envelope received from the device. It is dispatched by payload
                // type, and any exception from HandleOperations propagates to whoever is
                // enumerating the result.
                foreach (var operation in HandleOperations((FlexaConversionContext) context, message.Content)) {
                    yield return operation;
                }
            }
        }
    }
}
