/*
 * Translates between internal commands and the Flexa protobuf envelope in both directions,
 * covering value reads and writes, login and logout, device management, preset deletion, lock
 * configuration and metering events. Each command handler casts the generic Command to its
 * concrete type, builds an outgoing request addressed to context.RemoteEntity.CommunicationId with
 * a fresh id from context.GetUniqueMessageId(), fills in a nested Envelope/Payload and yields it.
 * Each operation handler reads a received Envelope and yields accept or reject reports or
 * operations that carry data. Most handlers ignore envelopes flagged by IsExternalMessage; the
 * lock handler instead turns an external lock Set into a change notification. GetKeyValuePair is
 * the shared typed-value encoder used by both the single and multi set handlers, and because every
 * handler is an iterator, nothing runs, not even the casts, until the caller enumerates the
 * result.
 */
using KeyValuePair = Flexa.Protocol.KeyValuePair;
using System;
using System.Collections.Generic;
using System.Linq;
using Flexa.Protocol;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1.Messages.Outgoing;
using DalroVio.Audio.Protocols.Flexa.v1.Helpers;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Entities.Commands;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Network.Messages;
using Action = Flexa.Protocol.Action;

namespace DalroVio.Audio.Protocols.Flexa
{
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        /// <summary>
        /// Builds one preset-management Delete action for the slot named by the command, with the
        /// kind and memory taken from the command through the protobuf extension helpers.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePresetDeleteCommand(
            FlexaConversionContext context,
            Command command)
        {
            // An iterator body, so this cast only runs, and only throws InvalidCastException for a
            // different command type, when the caller first enumerates the result.
            PresetDeleteCommand cmd = (PresetDeleteCommand) command;
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut);

            // SetTimeout gives this request a 30-second timeout, on top of the TimeOut value
            // passed to the constructor.
            request.SetTimeout(TimeSpan.FromSeconds(30.0));
            
            // The same memory value is used for both memory and memory_dest, because a delete acts
            // on a single slot rather than moving a preset between memories.
            var memorySource = protobuf.v1.Extensions.GetMemoryTarget(cmd);

            var PresetManagementKind = protobuf.v1.Extensions.GetKindTarget(cmd);
            
            request.Content = new Envelope
            {
                payload = new Payload
                {
                    type = Payload.Type.Specialaction,

                    specialAction = new SpecialAction
                    {
                        type = SpecialAction.Type.PresetManagement,
                        
                        presetManagement = new SpecialAction.PresetManagement
                        {
                            type = SpecialAction.PresetManagement.Types.Action,
                            
                            presetAction = new SpecialAction.PresetManagement.PresetAction
                            {
                                action = SpecialAction.PresetManagement.PresetAction.Actions.Delete,
                                kind = PresetManagementKind,
                                memory =  memorySource,
                                memory_dest = memorySource,
                                slotId = cmd.SlotNumber
                            }
                        }
                    }
                }
            };

            yield return request;
        }

        /// <summary>
        /// Sends a DeviceManagement Blink when the command's TurnOff is false and BlinkOff
        /// otherwise; the two branches build the same envelope apart from that type. These use
        /// BlinkRequest, which is built without the TimeOut argument.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleBlinkCommand(
            FlexaConversionContext context,
            Command command)
        {
            if (((Blink)command).TurnOff == false)
            {
                var request = new protobuf.v1.Messages.Outgoing.BlinkRequest(
                    context.RemoteEntity.CommunicationId,
                    context.GetUniqueMessageId());

                request.Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Specialaction,

                        specialAction = new SpecialAction
                        {
                            type = SpecialAction.Type.DeviceManagement,

                            deviceManagement = new SpecialAction.DeviceManagement
                            {
                                type = SpecialAction.DeviceManagement.Type.Blink
                            }
                        }
                    }
                };
            
                yield return request;
            }
            else
            {
                var request = new protobuf.v1.Messages.Outgoing.BlinkRequest(
                    context.RemoteEntity.CommunicationId,
                    context.GetUniqueMessageId());

                request.Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Specialaction,

                        specialAction = new SpecialAction
                        {
                            type = SpecialAction.Type.DeviceManagement,

                            deviceManagement = new SpecialAction.DeviceManagement
                            {
                                type = SpecialAction.DeviceManagement.Type.BlinkOff
                            }
                        }
                    }
                };

                yield return request;   
            }
        }
        
        /// <summary>
        /// Maps the command's DeviceAction onto a DeviceManagement type and sends it as a single
        /// special action.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetDeviceConfigCommand(
            FlexaConversionContext context,
            Command command)
        {
            SetDeviceConfigCommand cmd = (SetDeviceConfigCommand)command;

            // Blink is the fallback: any DeviceAction other than the three handled cases below
            // leaves it in place, so the device is told to blink.
            SpecialAction.DeviceManagement.Type flexaCommand = SpecialAction.DeviceManagement.Type.Blink;
            
            // Example: DeviceReboot selects Reboot, DeviceFactoryReset selects FactoryReset.
            switch (cmd.DeviceAction)
            {
                case DalroVio.Audio.Common.Flexa.Commands.DeviceManagement.DeviceOff:
                    flexaCommand = SpecialAction.DeviceManagement.Type.Shutdown;
                    break;

                case DalroVio.Audio.Common.Flexa.Commands.DeviceManagement.DeviceReboot:
                    flexaCommand = SpecialAction.DeviceManagement.Type.Reboot;
                    break;

                case DalroVio.Audio.Common.Flexa.Commands.DeviceManagement.DeviceFactoryReset:
                    flexaCommand = SpecialAction.DeviceManagement.Type.FactoryReset;
                    break;
            }
            
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut)
            {
                Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Specialaction,

                        specialAction = new SpecialAction
                        {
                            type = SpecialAction.Type.DeviceManagement,
                            
                            deviceManagement = new SpecialAction.DeviceManagement
                            {
                                type = flexaCommand
                            }
                        }
                    }
                }
            };
            
            yield return request;
        }
        
        /// <summary>
        /// Turns the boolean deviceManagementResponse.result into ReportAccept when true or
        /// ReportReject when false. External messages yield nothing, so no report is raised for
        /// them.
        /// </summary>
        private static IEnumerable<Operation> HandleDeviceOperations(
            FlexaConversionContext context,
            Envelope e)
        {
            if (IsExternalMessage(e))
                yield break;

            if (e.payload.specialAction.deviceManagementResponse.result)
                yield return new ReportAccept();
            else
                yield return new ReportReject("Reject device special action");
        }
        
         /// <summary>
         /// The command argument is not read; the request carries only the remote address and a new
         /// message id.
         /// </summary>
         private static IEnumerable<OutgoingMessage> HandleHeartbeatCommand(
            FlexaConversionContext context,
            Command command)
        {
             // The keepalive is a heartbeat reading; Convert stamps its envelope with the client id.
             yield return new KeepaliveRequest(
                 context.RemoteEntity.CommunicationId,
                 context.GetUniqueMessageId());
        }

        /// <summary>
        /// Sends a discovery request carrying only the remote address and a new message id; the
        /// command's contents are not used.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetDiscoveryCommand(
            FlexaConversionContext context,
            Command command)
        {
            yield return new GetDiscoveryRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId());
        }

        /// <summary>
        /// Packs every entry of the MultiSet into one Write action, so the device gets a single
        /// request no matter how many keys change.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleMultiSetCommand(
            FlexaConversionContext context,
            Command command)
        {
            var mc = (MultiSet)command;

            // Clone mode applies only when the command implements IMultiSetCloneable and
            // IsCloneCommand is true. It then selects Cloneaction with sequential false; in every
            // other case the payload is Setaction with sequential true.
            var submitInParallel = mc is IMultiSetCloneable { IsCloneCommand: true };

            // For each entry, the key goes through ToFlexa and only the first command in its Value
            // sequence is encoded; First() throws if that sequence is empty.
            var request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut)
            {
                Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = submitInParallel == false
                            ? Payload.Type.Setaction
                            : Payload.Type.Cloneaction,

                        action = new Action
                        {
                            type = Action.Type.Write,
                            values = mc.Commands.Select(x => GetKeyValuePair(
                                x.Key.ToFlexa(),
                                x.Value.First()))
                                .ToList(),
                            sequential = submitInParallel == false
                        }
                    }
                }
            };

            yield return request;
        }

        /// <summary>
        /// Encodes a typed set command as a Flexa KeyValuePair by testing the concrete
        /// BaseSetCommand type and filling the matching typed field. If no branch matches, data
        /// stays a bare Value with no type assigned. The pair's result is always marked Success.
        /// </summary>
        private static KeyValuePair GetKeyValuePair(
            string key,
            Command cmd)
        {
            string stringValue = string.Empty;

            KeyValuePair keyValuePair = new KeyValuePair
            {
                id = key,
                data = new Value()
            };
            
            // Example: a double of 1.23456789 is narrowed to the float 1.2345679, so values sent
            // from double commands can lose precision.
            if (cmd is BaseSetCommand<double>)
            {
                keyValuePair.data.type = Value.Type.Float;
                keyValuePair.data.floatValue = (float) ((BaseSetCommand<double>) cmd).Value;
                stringValue = keyValuePair.data.floatValue.ToString();
            }
            else if (cmd is BaseSetCommand<float>)
            {
                keyValuePair.data.type = Value.Type.Float;
                keyValuePair.data.floatValue = ((BaseSetCommand<float>) cmd).Value;
                stringValue = keyValuePair.data.floatValue.ToString();
            }
            else if (cmd is BaseSetCommand<int>)
            {
                keyValuePair.data.type = Value.Type.Int;
                keyValuePair.data.intValue = ((BaseSetCommand<int>) cmd).Value;
                stringValue = keyValuePair.data.intValue.ToString();
            }
            else if (cmd is BaseSetCommand<short>)
            {
                // Short values are widened to the Int type with no loss; for example -5 stays -5.
                keyValuePair.data.type = Value.Type.Int;
                keyValuePair.data.intValue = ((BaseSetCommand<short>) cmd).Value;
                stringValue = keyValuePair.data.intValue.ToString();
            }
            else if (cmd is BaseSetCommand<uint>)
            {
                // Unsigned values keep their own Uint type rather than being folded into Int, so
                // values above int.MaxValue are not truncated.
                keyValuePair.data.type = Value.Type.Uint;
                keyValuePair.data.uintValue = ((BaseSetCommand<uint>) cmd).Value;
                stringValue = keyValuePair.data.uintValue.ToString();
            }
            else if (cmd is BaseSetCommand<bool>)
            {
                keyValuePair.data.type = Value.Type.Bool;
                keyValuePair.data.boolValue = ((BaseSetCommand<bool>) cmd).Value;
                stringValue = keyValuePair.data.boolValue.ToString();
            }
            else if (cmd is BaseSetCommand<string>)
            {
                keyValuePair.data.type = Value.Type.String;
                keyValuePair.data.stringValue = ((BaseSetCommand<string>) cmd).Value;
                stringValue = keyValuePair.data.stringValue;
            }
            else if (cmd is BaseSetCommand<IEnumerable<double>> floatArr)
            {
                keyValuePair.data.type = Value.Type.Floatarray;
                keyValuePair.data.floatArrayValue = floatArr.Value.Select(x => (float)x).ToArray();
            }
            
            // Set on every pair, whichever branch ran, including when none did.
            keyValuePair.result = Result.Success;

            return keyValuePair;
        }

        /// <summary>
        /// Writes one value: the key is converted with ToFlexa and the value is encoded by
        /// GetKeyValuePair as a one-element Write list.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetValueCommand(
            FlexaConversionContext context,
            Command command)
        {
            SetValueCommand cmd = (SetValueCommand)command;
            var flexaKey = cmd.Key.ToFlexa();

            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut)
            {
                Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Setaction,

                        action = new Action
                        {
                            type = Action.Type.Write,

                            values = new[] {GetKeyValuePair(flexaKey, cmd)}
                                .ToList()
                        }
                    }
                }
            };

            yield return request;
        }
        
        /// <summary>
        /// Reads one value; the KeyValuePair carries only the converted id and no data, because the
        /// device supplies the value in its response.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetValueCommand(
            FlexaConversionContext context,
            Command command)
        {
            GetValueCommand cmd = (GetValueCommand)command;

            OutgoingRequest request = new OutgoingRequest(
                    context.RemoteEntity.CommunicationId,
                    context.GetUniqueMessageId(),
                    TimeOut)
                {
                    Content = new Envelope
                    {
                        payload = new Payload
                        {
                            type = Payload.Type.Getaction,

                            action = new Action
                            {
                                type = Action.Type.Read,

                                values = new[]
                                    {new KeyValuePair {id = cmd.Key.ToFlexa()}}.ToList()
                            }
                        }
                    }
                };
            
            yield return request;
        }

        /// <summary>
        /// Reads many values in one request, one id-only entry per key in the order of cmd.Keys; an
        /// empty Keys gives an empty values list.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetValuesCommand(
            FlexaConversionContext context,
            Command command)
        {
            GetValuesCommand cmd = (GetValuesCommand)command;

            OutgoingRequest request = new OutgoingRequest(
                    context.RemoteEntity.CommunicationId,
                    context.GetUniqueMessageId(),
                    TimeOut)
                {
                    Content = new Envelope
                    {
                        payload = new Payload
                        {
                            type = Payload.Type.Getaction,

                            action = new Action
                            {
                                type = Action.Type.Read,

                                values = cmd.Keys.Select(x =>
                                        new KeyValuePair {id = x.ToFlexa()})
                                    .ToList()
                            }
                        }
                    }
                };
            
            yield return request;
        }

        /// <summary>
        /// Yields nothing at all when the command is not a LoginCommand, so no request is sent.
        /// Unlike most requests here, the envelope carries context.ClientId.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLoginCommand(
            FlexaConversionContext context,
            Command command)
        {
            if (command is LoginCommand cmd)
            {
                OutgoingRequest request = new LoginRequest(
                    context.RemoteEntity.CommunicationId,
                    context.GetUniqueMessageId())
                {
                    Content = new Envelope
                    {
                        clientId = context.ClientId,

                        payload = new Payload
                        {
                            type = Payload.Type.Specialaction,

                            specialAction = new SpecialAction
                            {
                                type = SpecialAction.Type.Login,

                                login = new SpecialAction.Login
                                {
                                    no_lock = cmd.NoLock
                                }
                            }
                        }
                    }
                };

                // Username, password and discovery are set only when they are not null or
                // whitespace, so blank inputs leave those protobuf fields unset instead of sending
                // empty strings. no_lock is always sent.
                if (!String.IsNullOrWhiteSpace(cmd.Username))
                    request.Content.payload.specialAction.login.username = cmd.Username;

                if (!String.IsNullOrWhiteSpace(cmd.Password))
                    request.Content.payload.specialAction.login.password = cmd.Password;

                if (!String.IsNullOrWhiteSpace(cmd.DiscoveryMessage))
                    request.Content.payload.specialAction.login.discovery = cmd.DiscoveryMessage;

                yield return request;
            }
        }

        /// <summary>
        /// Builds a Logout special action stamped with context.ClientId; the command's contents are
        /// not used.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLogoutCommand(
            FlexaConversionContext context,
            Command command)
        {
            _ = command;
            
            // The third constructor argument is 3 here rather than TimeOut, and SetTimeout then
            // gives a 7-second timeout, shorter than the 30 seconds used for preset deletion.
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                3);

            request.SetTimeout(TimeSpan.FromSeconds(7.0));
            request.Content = new Envelope
            {
                clientId = context.ClientId,

                payload = new Payload
                {
                    type = Payload.Type.Specialaction,

                    specialAction = new SpecialAction
                    {
                        type = SpecialAction.Type.Logout,

                        logout = new SpecialAction.Logout()
                    }
                }
            };

            yield return request;
        }

        private static IEnumerable<OutgoingMessage> HandleSetLockerCodeCommand(
            FlexaConversionContext context,
            Command command)
        {
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut);

            yield return request;
        }

        /// <summary>
        /// Folds every change set in AllChanges into one dictionary through the Concat extension.
        /// It is keyed by the ToFlexa form of each lockable attribute id, with the requested
        /// LockingType as value.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetLockConfigCommand(
            FlexaConversionContext context,
            Command command)
        {
            SetLockConfigCommand c = (SetLockConfigCommand) command;
            
            var lChange = c.AllChanges.Aggregate(new Dictionary<string, LockingType>(), (result, changes) =>
                result.Concat(changes, x => x.LockableAttribute.Id.ToFlexa(), x => x.Type));
            
            // LockedManual becomes Locking. Every other type, including Unlocked and LockedHard,
            // becomes Unlocking.
            OutgoingRequest request = new LockManagementRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                lChange.Select(x => new SpecialAction.LockManagement.Lock
                {
                    key = x.Key,
                    enable = x.Value == LockingType.LockedManual?
                        SpecialAction.LockManagement.Lock.Enable.Locking : SpecialAction.LockManagement.Lock.Enable.Unlocking
                }).ToArray());

            // The request is still yielded after Reject is called on it when IsValidTaskForDevice
            // fails for the command's Target.
            if (!IsValidTaskForDevice(context, c.Target))
            {
                request.Reject("Locking state change on device is not allowed");
            }
           
            yield return request;
        }
        
        /// <summary>
        /// Converts lock-management responses into operations. An external message yields a change
        /// notification only for a Set, and nothing otherwise.
        /// </summary>
        private static IEnumerable<Operation> HandleLockOperations(
            FlexaConversionContext context,
            Envelope e)
        {
            if (IsExternalMessage(e))
            {
                // Every lock key in an external Set is converted with ToArmonia into one
                // ExternalClientLockingChangeOperation.
                if (e.payload.specialAction.lockManagement.operation == SpecialAction.LockManagement.Operation.Set)
                {
                    yield return new ExternalClientLockingChangeOperation(e.payload.specialAction.lockManagement.@lock.Select(x =>
                        DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToArmonia(x.key)).ToList());
                }
                yield break;
            }
            
            // Any operation other than Get or Set, and any result other than Success or Failed,
            // throws ArgumentOutOfRangeException while the caller enumerates.
            switch (e.payload.specialAction.lockManagement.operation)
            {
                case SpecialAction.LockManagement.Operation.Get :
                    switch (e.payload.specialAction.lockManagement.result)
                    {
                        case Result.Success :
                            // A successful Get yields one GetLockOperation per lock whose key
                            // ends, by ordinal comparison, with one of m_lockDeviceKeys; other
                            // keys are skipped, and the lock's password is passed through.
                            foreach (var l in e.payload.specialAction.lockManagement.@lock)
                            {
                                if (l.key.EndsWithAny(StringComparison.Ordinal, m_lockDeviceKeys))
                                {
                                    // LockingHidden becomes LockedHard, Unlocking becomes Unlocked,
                                    // and every other enable value becomes LockedManual.
                                    var state = l.enable == SpecialAction.LockManagement.Lock.Enable.LockingHidden
                                        ? LockingType.LockedHard
                                        : l.enable == SpecialAction.LockManagement.Lock.Enable.Unlocking
                                            ? LockingType.Unlocked
                                            : LockingType.LockedManual;
                                    yield return new GetLockOperation(DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToArmonia(l.key),
                                        state, l.password);
                                }
                            }
                        break;
                        
                        case Result.Failed :
                            // A failed Get yields only this reject; no lock states are reported.
                            yield return new ReportReject("Lock GET Failed");
                        break;
                        
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                break;
                
                case SpecialAction.LockManagement.Operation.Set :
                    // A Set response only reports whether the change was applied; Success accepts
                    // and Failed rejects.
                    yield return e.payload.specialAction.lockManagement.result switch
                    {
                        Result.Success => new ReportAccept(),
                        Result.Failed => new ReportReject("Lock SET Failed"),
                        _ => throw new ArgumentOutOfRangeException()
                    };
                break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static IEnumerable<OutgoingMessage> HandleSetLockerLockedCommand(
            FlexaConversionContext context,
            Command command)
        {
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut);

            yield return request;
        }

        private static IEnumerable<OutgoingMessage> HandleSetLockerUnlockedCommand(
            FlexaConversionContext context,
            Command command)
        {
            OutgoingRequest request = new OutgoingRequest(
                context.RemoteEntity.CommunicationId,
                context.GetUniqueMessageId(),
                TimeOut);

            yield return request;
        }

        /// <summary>
        /// Builds an AuthenticationOperation whose success flag is whether loginResponse.result
        /// equals Success, with the features list copied from the response. External messages yield
        /// nothing.
        /// </summary>
        private static IEnumerable<Operation> HandleAuthenticationOperation(
            FlexaConversionContext context,
            Envelope e)
        {
             if (IsExternalMessage(e))
                yield break;
            
             AuthenticationOperation operation = new AuthenticationOperation(e.payload.specialAction.loginResponse.result == Result.Success)
             {
                 Features = e.payload.specialAction.loginResponse.features
             };

             yield return operation;
        }

        /// <summary>
        /// Any non-external logout response produces a LogoutOperation; the response contents are
        /// not read.
        /// </summary>
        private static IEnumerable<Operation> HandleLogoutResponseOperation(
            FlexaConversionContext context,
            Envelope e)
        {
            if (IsExternalMessage(e))
                yield break;
            
            Operation operation = new LogoutOperation();

            yield return operation;
        }
        
        /// <summary>
        /// Reduces a get or set response to one report. Failures take precedence over warnings, and
        /// there is no external-message check here.
        /// </summary>
        private static IEnumerable<Operation> HandleGenericResponseOperation(
            FlexaConversionContext context,
            Envelope e)
        {
            // Example: a Write where keys a and b failed yields the reject text "Write failed for
            // keys a b", even if other keys carry warnings.
            if (e.payload.action.values.Exists(x => x.result == Result.Failed))
            {
                var unsucceeded = e.payload.action.values.Where(x => x.result == Result.Failed);
                yield return new ReportReject(
                    $"{e.payload.action.type} failed for keys {String.Join(" ", unsucceeded.Select(x => x.id))}");
            }
            
            else if (e.payload.action.values.Exists(x => x.ShouldSerializewarning() && x.warning == Warning.DiscardKeyMissing))
            {
                // ShouldSerializewarning is checked first so that only entries with the warning
                // field actually set can count as DiscardKeyMissing.
                var missingKeys = e.payload.action.values.Where(x => x.ShouldSerializewarning() && x.warning == Warning.DiscardKeyMissing);
                yield return new ReportAccept.WithWarnings
                {
                    Warnings = $"{e.payload.action.type} succeeded but with the following missing keys: " + 
                               $"{String.Join(" ", missingKeys.Select(x => x.id))}"
                };
            }
            else
                yield return new ReportAccept();
        }

        /// <summary>
        /// Collects read values into one GetValueOperation keyed by internal key names, while the
        /// MAC address is reported as its own operation.
        /// </summary>
        private static IEnumerable<Operation> HandleGetValueOperation(
            FlexaConversionContext context,
            Envelope e)
        {
            // The aggregate result starts true and becomes false as soon as any non-MAC entry
            // reports a result other than Success.
            bool result = true; ;
            var ret = new GetValueOperation()
            {
                ActionRead = e.payload.action.type == global::Flexa.Protocol.Action.Type.Read
            };

            var returnedMacOperation = false;

            foreach (var keyData in e.payload.action.values)
            {
                // Entries without data or id are skipped entirely and do not affect the result.
                if (keyData.data != null && keyData.id != null)
                {
                    object t = null;

                    // A type not listed here leaves t null, but the key is still recorded with
                    // that null value.
                    switch (keyData.data.type)
                    {
                        case Value.Type.Bool:
                            t = keyData.data.boolValue;
                            break;

                        case Value.Type.Float:
                            t = keyData.data.floatValue;
                            break;

                        case Value.Type.Int:
                            t = keyData.data.intValue;
                            break;

                        case Value.Type.Uint:
                            t = keyData.data.uintValue;
                            break;

                        case Value.Type.String:
                            t = keyData.data.stringValue;
                            break;

                        case Value.Type.Floatarray:
                            t = keyData.data.floatArrayValue;
                            break;
                    }

                    // ToArmonia returning null falls back to the raw Flexa id, so unknown keys
                    // still appear in Values under their wire name.
                    var convertedKey = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToArmonia(keyData.id) ?? keyData.id;
                    
                    // The MAC address is yielded at once as a separate operation with its own
                    // success flag; it is not added to Values and does not change the aggregate
                    // result.
                    if (convertedKey == "flexa.macaddress")
                    {
                        returnedMacOperation = true;
                        yield return new GetMacAddressOperation(t)
                        {
                            ActionRead = ret.ActionRead,
                            ActionResult = keyData.result == Result.Success
                        };
                    }
                    else
                    {
                        if (keyData.result != Result.Success)
                        {
                            result = false;
                        }

                        // For duplicate keys the first value is kept and later ones are ignored.
                        if (ret.Values.ContainsKey(convertedKey) == false)
                        {
                            ret.Values.Add(convertedKey, t);
                        }
                    }
                }
            }

            ret.ActionResult = result;

            // Example: a response holding only the MAC key yields just the GetMacAddressOperation.
            // A response with no usable entries and no MAC yields "No values read".
            if (ret.Values.Count > 0)
            {
                yield return ret;
            }
            else if (!returnedMacOperation)
            {
                yield return new ReportReject("No values read");
            }
        }

        /// <summary>
        /// Turns a metering payload into an EventReadingsMetersChannelOperation with keys rewritten
        /// into event form. It then always yields a SendValueOperation listing the meter keys to
        /// send on.
        /// </summary>
        private static IEnumerable<Operation> HandleEventReadingsMetersOperation(
            FlexaConversionContext context,
            Envelope e)
        {
            // These five meter key names are the base list for the final SendValueOperation;
            // history readings and the state or dsp lists below are appended to it.
            string[] keys =
            {
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Id.ToString(),
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.Currentlevel.ToString(),
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.OverrunCounter
                    .ToString(),
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.UnderrunCounter
                    .ToString(),
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.InputLocked.ToString(),
            };

            // NoOption is kept unless the payload carries a Statecontrol entry, and it decides
            // below whether keys get the conform prefix.
            global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol.AssertsControl
            assertsControl =
                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol.AssertsControl
                    .NoOption;
            List<string> dsp = new List<string>();
            List<string> state = new List<string>();

            if (e.payload.MeteringOfFlowDspAndState != null)
            {
                if (e.payload.MeteringOfFlowDspAndState.Id ==
                    global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol.Id)
                {
                    // The assertsControl field arrives as an int, so the enum is cast for the
                    // comparison. DirectionalMeters collects the FlowLimiter key names for
                    // whichever state and dsp fields are set.
                    if (e.payload.MeteringOfFlowDspAndState.assertsControl ==
                        (int) global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                            .AssertsControl.DirectionalMeters)
                    {
                        assertsControl =
                            global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                                .AssertsControl.DirectionalMeters;
                        keys[0] = global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Id.ToString();
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializestate_outputLevel())
                            state.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterClipping);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializestate_limiterThreshold())
                            state.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterLimit);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_outOfGraphCurveLimiter())
                            dsp.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterOogcOutgoing);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_clippingInPresence())
                            dsp.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterClippingActive);
                    }
                    else
                    {
                        // Any other assertsControl value is treated as Flexaconformforcelink.
                        // outOfGraphCurveLimiter and clippingInPresence each add both a state key
                        // and a dsp key, and outputLevel adds only a state key.
                        assertsControl = (
                            global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                                .AssertsControl.Flexaconformforcelink);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializestate_outputLevel())
                            state.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys
                                .FlexaConformDspAndStateFlowStateOutputLevel);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_outOfGraphCurveLimiter())
                            state.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys
                                .FlexaConformDspAndStateFlowStateOogcHigh);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_clippingInPresence())
                            state.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys
                                .FlexaConformDspAndStateFlowStateClipping);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_outOfGraphCurveLimiter())
                            dsp.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys
                                .FlexaConformDspAndStateFlowDspOogcHighLimit);
                        if (e.payload.MeteringOfFlowDspAndState.ShouldSerializedsp_clippingInPresence())
                            dsp.Add(DalroVio.Audio.Common.Flexa.Constants.FlexaKeys
                                .FlexaConformDspAndStateFlowDspClippingPresence);
                    }
                }
                else
                {
                    // A DspAndState entry with a different Id resets the key list and the mode to
                    // the defaults.
                    keys = new string[]
                    {
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Id.ToString(),
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.Currentlevel
                            .ToString(),
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.OverrunCounter
                            .ToString(),
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.UnderrunCounter
                            .ToString(),
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.InputBuffer.InputLocked
                            .ToString()
                    };
                    assertsControl =
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                            .AssertsControl.NoOption;
                }
            }

            bool result = true;

            EventReadingsMetersChannelOperation ret =
                new EventReadingsMetersChannelOperation();

            // Only Metering payloads are read; any other type leaves Values empty, which leads to
            // the "No values read" reject below.
            if (e.payload.type == Payload.Type.Metering)
            {
                foreach (var keyData in e.payload.metering_readings)
                {
                    object t = null;

                    // Unlike the value-read handler there is no String case, so string readings
                    // are stored as null.
                    switch (keyData.data.type)
                    {
                        case Value.Type.Bool:
                            t = keyData.data.boolValue;
                            break;

                        case Value.Type.Float:
                            t = keyData.data.floatValue;
                            break;

                        case Value.Type.Int:
                            t = keyData.data.intValue;
                            break;

                        case Value.Type.Uint:
                            t = keyData.data.uintValue;
                            break;

                        case Value.Type.Floatarray:
                            t = keyData.data.floatArrayValue;
                            break;
                    }

                    // The pattern captures the digits after meter_ when a dot or underscore
                    // follows them.
                    const string FormatPattern = @"meter_(?<meter>\d+)[\._]";
                    const string History = "historic";

                    var keyId = keyData.id;
                    // meterids. is rewritten to meter_ only for this match, so both forms yield
                    // the meter number; for example meterids.3.level gives 3. If nothing matches,
                    // the group is empty and Int32.Parse throws FormatException.
                    var mId = Int32.Parse(System.Text.RegularExpressions.Regex
                        .Match(keyId.Replace("meterids.", "meter_"), FormatPattern).Groups["meter"].Value);
                    var prefix = DalroVio.Audio.Common.Flexa.Constants.FlexaConstants.FlexaEventPrefixMeter + mId + ".";

                    bool historyParameter = keyId.Contains(History);
                    // In conform mode the conform prefix is put in front of the meter prefix, so
                    // the same reading gets a different event key than in the other modes.
                    if (assertsControl ==
                        global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                            .AssertsControl.Flexaconformforcelink)
                    {
                        prefix = DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlexaConformDspAndStatePrefix +
                                 prefix;
                    }

                    // The replacement runs on the unmodified id. For example meter_2.historic_peak
                    // becomes prefix plus historic_peak, and the next line removes historic,
                    // leaving prefix plus _peak.
                    keyId = System.Text.RegularExpressions.Regex.Replace(keyId, FormatPattern, prefix);
                    keyId = keyId.Replace(History, "");

                    if (keyData.result != Result.Success)
                    {
                        result = false;
                    }

                    // For duplicate keys the first reading wins.
                    if (ret.Values.ContainsKey(keyId) == false)
                        ret.Values.Add(keyId, t);

                    // A history reading adds its raw wire id, not the rewritten key, to the list
                    // sent on afterwards.
                    if (historyParameter)
                        keys = keys.Concat(new[] {keyData.id}).ToArray();

                    // The switch uses the raw id, so only readings whose wire id equals a
                    // FlowLimiter constant reach these cases.
                    switch (keyData.id)
                    {
                        case DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterClipping:
                        case DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterLimit:
                            // Drops the prefix length from the front of the rewritten key;
                            // Substring throws ArgumentOutOfRangeException if the key is shorter
                            // than the prefix.
                            keyId = keyId.Substring(prefix.Length);
                            if (assertsControl ==
                                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                                    .AssertsControl.Flexaconformforcelink)
                            {
                                keys = keys.Concat(state).ToArray();
                                // In conform mode the state keys collected earlier are appended to
                                // keys, and the static FlexaConformDspAndState.State map is
                                // updated from the stripped key to the prefixed key; that map is
                                // shared by all calls.
                                DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlexaConformDspAndState
                                    .State[keyId] = prefix + keyId;
                            }

                            break;
                        
                        case DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterClippingActive:
                        case DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlowLimiterOogcOutgoing:
                            keyId = keyId.Substring(prefix.Length);
                            if (assertsControl ==
                                global::Flexa.Protocol.SpecialAction.MeteringOfFlow.Key.Meterids.Statecontrol
                                    .AssertsControl.Flexaconformforcelink)
                            {
                                keys = keys.Concat(dsp).ToArray();
                                // Same as the state case but for dsp keys, recorded in the shared
                                // static Dsp map.
                                DalroVio.Audio.Common.Flexa.Constants.FlexaKeys.FlexaConformDspAndState.Dsp[keyId] =
                                    prefix + keyId;
                            }

                            break;
                    }
                }
            }

            ret.ActionResult = result;

            // A payload that yields no readings gives a reject, but the SendValueOperation after
            // it is still produced.
            if (ret.Values.Count > 0)
                yield return ret;
            else
                yield return new ReportReject("No values read");

            // Always the last operation, even after a reject. SendDirect is set on it and it
            // carries the accumulated keys list.
            yield return new SendValueOperation(keys)
            {
                SendDirect = true
            };
        }
    }
}
