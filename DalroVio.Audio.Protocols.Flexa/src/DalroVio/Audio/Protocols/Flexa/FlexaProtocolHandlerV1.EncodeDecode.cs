/*
 * Converts between handler commands and operations and Flexa protobuf envelopes.
 * DecodeSpecialAction turns the preset-management part of an incoming special-action envelope into
 * zero or more operations. Each Encode method builds at most one OutgoingRequest, addressed to the
 * context's remote entity and given a fresh id from context.GetUniqueMessageId. The two delegates
 * give the shapes these methods share, so they can be held as command or operation callbacks. All
 * of them are iterators, so nothing is read or built until the caller enumerates the result.
 */
using Flexa.Protocol;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Presets;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using GetPresetListOperation = DalroVio.Audio.Common.Flexa.Operations.GetPresetListOperation;

namespace DalroVio.Audio.Protocols.Flexa
{
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        /// <summary>
        /// Signature shared by the Encode methods below: a context and a command in, a lazy
        /// sequence of outgoing messages out.
        /// </summary>
        private delegate IEnumerable<OutgoingMessage> CommandHandlerCallback(FlexaConversionContext context, Command command);
        /// <summary>
        /// Signature matched by DecodeSpecialAction: a context and a received envelope in, the
        /// resulting operations out.
        /// </summary>
        private delegate IEnumerable<DalroVio.Entities.Operation> OperationHandlerCallback(FlexaConversionContext context, Envelope e);

        private IEnumerable<DalroVio.Entities.Operation> DecodeSpecialAction(FlexaConversionContext context, Envelope e)
        {
            var specialAction = e.payload.specialAction;

            // External messages are checked before the type switch. In that branch only a Play or
            // a Store preset action gives an operation; any other action yields nothing.
            if (IsExternalMessage(e))
            {
                var presetManagement = specialAction.presetManagement;

                var presetAction = presetManagement.presetAction;
                if (presetAction != null && presetAction.action == global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Play)
                {
                    // A Play from an external client reports a client change rather than an accept
                    // or reject result.
                    yield return new ExternalClientChangeOperation(true);
                    yield break;
                }

                if (presetAction != null && presetAction.action == global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Store)
                {
                    // The store outcome comes from presetActionResponse.result, and the memory and
                    // kind are converted from the request's presetAction.
                    yield return new PresetStoreOperation(presetManagement.presetActionResponse.result)
                    {
                        MemoryType = presetAction.memory.ToMemoryType(),
                        PresetKind = presetAction.kind.ToPresetKind()
                    };
                    yield break;
                }

                yield break;
            }

            // For non-external messages the preset-management type picks the result; types other
            // than ActionResponse and ListResponse yield nothing.
            switch (specialAction.presetManagement.type)
            {
                case global::Flexa.Protocol.SpecialAction.PresetManagement.Types.ActionResponse:
                    {
                        var presetAction = specialAction.presetManagement.presetAction;
                        // An action response with no presetAction gives no operation at all.
                        if (presetAction == null)
                            yield break;
                        var presetActionResponse = specialAction.presetManagement.presetActionResponse;
                        // Actions not listed below fall through both switches and yield nothing.
                        switch (presetAction.action)
                        {
                            case global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Store:
                                yield return new PresetStoreOperation(presetActionResponse.result)
                                {
                                    MemoryType = presetAction.memory.ToMemoryType(),
                                    PresetKind = presetAction.kind.ToPresetKind()
                                };
                                break;
                            case global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Play:
                            case global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Delete:
                            case global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Lock:
                            case global::Flexa.Protocol.SpecialAction.PresetManagement.PresetAction.Actions.Unlock:
                                DalroVio.Entities.Operation operation;
                                // The response flag picks the report. For example, a failed Delete
                                // yields ReportReject with "Preset action Delete failed".
                                if (presetActionResponse.result)
                                    operation = new ReportAccept();
                                else
                                    operation = new ReportReject($"Preset action {presetAction.action} failed");
                                yield return operation;
                                break;
                        }
                        break;
                    }
                case global::Flexa.Protocol.SpecialAction.PresetManagement.Types.ListResponse:
                    {
                        var presetListResponse = specialAction.presetManagement.presetListResponse;

                        // Version falls back to 0 when ShouldSerializeversion returns false,
                        // meaning the response is not treated as carrying a version.
                        var operation = new GetPresetListOperation()
                        {
                            Version = presetListResponse.ShouldSerializeversion() ? presetListResponse.version : 0,
                            PresetKind = presetListResponse.GetPresetListKind(),
                            MemoryType = presetListResponse.GetPresetListMemory()
                        };

                        // Each listed preset becomes one PresetInfo, with the slot used as Id. An
                        // empty list still yields an operation, with no presets.
                        foreach (var presetInfo in presetListResponse.presets)
                        {
                            operation.Presets.Add(new PresetInfo()
                            {
                                Id = presetInfo.slot,
                                Name = presetInfo.name,
                                MemoryType = presetInfo.memory.ToMemoryType(),
                                PresetKind = presetInfo.kind.ToPresetKind(),
                                IsLocked = presetInfo.locked
                            });
                        }
                        yield return operation;
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds an Action of type Write that carries one key/value pair for the command. The
        /// envelope gets no clientId here.
        /// </summary>
        private IEnumerable<OutgoingMessage> EncodeWriteCommandV1(FlexaConversionContext context, Command command)
        {
            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId())
            {
                Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Action,
                        action = new global::Flexa.Protocol.Action
                        {
                            type = global::Flexa.Protocol.Action.Type.Write
                        }
                    }
                }
            };
            bool isSingle = false;
            string key;
            // Raw commands send CommandId unchanged; any other command has its id converted
            // through ToX8 first.
            if (command is IRawCommand)
            {
                key = command.CommandId;
            }
            else
            {
                key = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(command.CommandId, out isSingle);
            }
            // When no key results, nothing is yielded, so the caller receives an empty sequence
            // instead of a message.
            if (key != null)
            {
                var kv = GetKeyValuePair(key, command);
                message.Content.payload.action.values.Add(kv);
                yield return message;
            }
            yield break;
        }

        /// <summary>
        /// Builds one LockManagement special action with one Lock entry per device key. Unlike the
        /// other encoders here, the envelope carries context.ClientId.
        /// </summary>
        private IEnumerable<OutgoingMessage> EncodeSetLockConfigV1(FlexaConversionContext context, Command command)
        {
            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId())
            {
                Content = new Envelope() { clientId = context.ClientId }
            };

            message.Content.payload = new Payload()
            {
                type = Payload.Type.Specialaction
            };

            // The cast throws InvalidCastException when this encoder receives any other command
            // type.
            var setLockCommand = (SetLockConfigCommand)command;

            if (setLockCommand.Operation == LockingOperation.LockDevices)
            {
                // choiche to avoid freeze with devices that do not respond to this command
                message.SetTimeout(TimeSpan.FromSeconds(10));
            }

            // The locking operation is mapped with GetRelativePositional against the Flexa
            // Operation enum type, and the result is cast to that enum.
            var flexaOperation = (global::Flexa.Protocol.SpecialAction.LockManagement.Operation)setLockCommand.Operation.GetRelativePositional(typeof(global::Flexa.Protocol.SpecialAction.LockManagement.Operation));

            message.Content.payload.specialAction = new global::Flexa.Protocol.SpecialAction
            {
                type = SpecialAction.Type.LockManagement
            };

            message.Content.payload.specialAction.lockManagement = new global::Flexa.Protocol.SpecialAction.LockManagement
            {
                operation = flexaOperation
            };

            // The out value is overwritten by each ToX8 call, so it always describes the key
            // currently in the loop.
            bool isInputKeySingle = false;
            foreach (string inputKey in setLockCommand.DeviceKeys)
            {
                string key = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(inputKey, out isInputKeySingle);
                var @lock = new global::Flexa.Protocol.SpecialAction.LockManagement.Lock
                {
                    key = key,
                    single = setLockCommand.ReadSingleKeys || isInputKeySingle,
                };

                // With a null Mode, neither enable nor password is assigned, so those fields keep
                // their protobuf defaults.
                if (setLockCommand.Mode != null)
                {
                    // Disable is the default: only LockingHidden and ParameterLocking map to
                    // LockingHidden, and any other mode sends Disable.
                    var @enable = global::Flexa.Protocol.SpecialAction.LockManagement.Lock.Enable.Disable;
                    switch ((LockingType)setLockCommand.Mode)
                    {
                        case LockingType.LockingHidden:
                        case LockingType.ParameterLocking:
                            enable = global::Flexa.Protocol.SpecialAction.LockManagement.Lock.Enable.LockingHidden;
                            break;
                    }

                    @lock.enable = enable;
                    // A null password is sent as an empty string.
                    @lock.password = setLockCommand.Password ?? string.Empty;
                }

                // Entries follow the order of DeviceKeys; an empty key list yields a message with
                // no locks.
                message.Content.payload.specialAction.lockManagement.@lock.Add(@lock);
            }

            yield return message;
            yield break;
        }

        private IEnumerable<OutgoingMessage> EncodeReboot(FlexaConversionContext context, Command command)
        {
            // The cast only checks the command type and throws for anything other than
            // RebootCommand; the command's value is not used.
            var _ = (RebootCommand)command;

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId())
            {
                Content = new Envelope
                {
                    payload = new Payload
                    {
                        type = Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction
                        {
                            type = global::Flexa.Protocol.SpecialAction.Type.DeviceManagement,
                            deviceManagement = new global::Flexa.Protocol.SpecialAction.DeviceManagement
                            {
                                type = global::Flexa.Protocol.SpecialAction.DeviceManagement.Type.Reboot
                            }
                        },
                    }
                }
            };

            yield return message;
            yield break;
        }

        private IEnumerable<OutgoingMessage> EncodeResetLive(FlexaConversionContext context, Command command)
        {
            // This is a type check only: any other command throws InvalidCastException.
            var _ = (ResetLiveCommand)command;

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId());

            // The timeout is set before Content, and at 60 seconds it is longer than the 10
            // seconds used when locking devices.
            message.SetTimeout(TimeSpan.FromSeconds(60));
            message.Content = new Envelope
            {
                payload = new Payload
                {
                    type = Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.ResetLive
                    }
                },
            };

            yield return message;
            yield break;
        }
    }
}
