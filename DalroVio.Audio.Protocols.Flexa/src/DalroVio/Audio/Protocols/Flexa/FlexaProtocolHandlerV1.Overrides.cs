/*
 * Converts between Flexa v1 protobuf envelopes and the program's commands and operations, as
 * overrides of hooks on FlexaProtocolHandlerBase. OnRead turns a Dante info response into one
 * GetDanteInfoOperation. The request hooks each build an Envelope with a Payload of the needed
 * type. They wrap it in an OutgoingRequest addressed to the remote entity's communication id, with
 * a fresh message id from the context, set a timeout and yield it. Non-raw value ids pass through
 * ProtocolHelperV1.ToX8, and ids it returns as null are skipped or suppress the request. Every
 * hook is an iterator, so nothing runs until the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flexa.Protocol;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network.Messages;
using DalroVio.Wrapper.Audinate.Models;
using Action = Flexa.Protocol.Action;
using Command = DalroVio.Entities.Command;
using KeyValuePair = Flexa.Protocol.KeyValuePair;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Flexa Plugin protocol version 1 implementation.
    /// </summary>
    /// <seealso cref="FlexaProtocolHandlerBase" />
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        /// <summary>
        /// Yields exactly one operation in every case: an empty GetDanteInfoOperation when the
        /// response or its data list is null, otherwise one filled from the key-value list.
        /// </summary>
        protected override IEnumerable<Operation> OnRead(Envelope sourcesEnvelope)
        {
            var operation = new GetDanteInfoOperation();

            if (sourcesEnvelope.payload.specialAction.readdanteinfoResponse == null)
            {
                yield return operation;
                yield break;
            }

            var params_list = sourcesEnvelope.payload.specialAction.readdanteinfoResponse.data;

            if (params_list is null)
            {
                yield return operation;
                yield break;
            }

            operation.Model = params_list.GetString("MODEL");
            operation.Name = params_list.GetString("NAME");
            operation.AudinateVersion = params_list.GetFirmwareVersion("VER");
            operation.GarsalinVersion = params_list.GetFirmwareVersion("AUDINATE_GARSALIN_VER");
            operation.NumRx = params_list.GetInt("NUM_RX");
            operation.NumTx = params_list.GetInt("NUM_TX");
            // Each PORT_AVAILABLE entry comes as a string array whose second element is the port;
            // the parsed integer becomes the key and the unparsed second element the value, and
            // the TryParse predicate decides which entries are kept.
            operation.AvailablePorts = params_list.GetUncomposedDictionary("PORT_AVAILABLE").ToDictionaryWhere((string[] v, out int port) => int.TryParse(v[1], out port), v => v[1]);
            operation.CurrentPort = params_list.GetInt("PORT_CURRENT");

            var sampleRates = params_list.GetList("SR_AVAILABLE");
            // Entries that are not integers are dropped, so ["48000", "x"] adds only 48000.
            operation.AvailableSampleRates.AddRange(sampleRates.SelectWhere<string, int>(int.TryParse));
            operation.CurrentSampleRate = params_list.GetInt("SR_CURRENT");
            // GetInt returns a nullable int here, so a missing AES67 key compares unequal to 1 and
            // gives false.
            operation.Aes67Status = params_list.GetInt("AES67_CURRENT") == 1;
            operation.Latency = params_list.GetInt("LATENCY_CURRENT");
            operation.PtpDomain = params_list.GetInt("PTPDOMAIN");
            operation.PtpPriority1 = params_list.GetInt("PTPPRIORITY1");
            operation.PtpPriority2 = params_list.GetInt("PTPPRIORITY2");
            // The null-conditional keeps these two nullable: a missing key gives null, not false,
            // unlike Aes67Status.
            operation.PtpSlaveOnly = params_list.GetInt("PTP-SLAVE-ONLY")?.Equals(1);
            operation.DisableTxStatus = params_list.GetInt("DISABLE-TX")?.Equals(1);

            foreach (var keyValue in params_list.Where(x => x.key.StartsWith("TAPPING")))
            {
                // The channel number is the text after the last dash, as in "TAPPING-3" giving 3;
                // a key like plain "TAPPING" splits to itself, fails to parse and is ignored.
                if (int.TryParse(keyValue.key.Split('-').Last(), out var txNumber))
                {
                    // Structured p_value wins; otherwise the string is split on '@', so "CH1@DevA"
                    // gives PatchingData("CH1", "DevA"), while a string without '@' or an empty or
                    // null one gives PatchingData.None; parts after the second are ignored.
                    var data = keyValue.p_value is not null
                                   ? keyValue.p_value.ToPatchingData()
                                   : !string.IsNullOrEmpty(keyValue.s_value)
                                       ? keyValue.s_value.Split('@') is var split && split.Length < 2
                                           ? PatchingData.None
                                           : new PatchingData(split[0], split[1])
                                       : PatchingData.None;

                    // Indexer assignment, so a later key with the same channel number overwrites
                    // the earlier entry.
                    operation.Tapping[txNumber] = data;
                }
            }

            foreach (var keyValue in params_list.Where(x => x.key.StartsWith("TXLABEL")))
            {
                if (int.TryParse(keyValue.key.Split('-').Last(), out var txNumber))
                {
                    // The string value is stored as is, including null, and duplicates overwrite
                    // as with tapping.
                    operation.TxLabels[txNumber] = keyValue.s_value;
                }
            }

            yield return operation;
        }

        protected override IEnumerable<OutgoingMessage> OnGetListPlay(FlexaConversionContext context, Command command)
        {
            // The cast only enforces the command type, throwing InvalidCastException on a
            // mismatch; the request needs no data from the command.
            _ = (GetListPlayCommand)command;

            var envelope = new Envelope
                           {
                               payload = new Payload
                                         {
                                             type = Payload.Type.Specialaction,
                                             specialAction = new SpecialAction
                                                             {
                                                                 type = SpecialAction.Type.GetListPlay
                                                             }
                                         }
                           };

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
            message.SetTimeout(TimeSpan.FromSeconds(30));
            message.Content = envelope;

            yield return message;
        }

        protected override IEnumerable<OutgoingMessage> OnGetValue(FlexaConversionContext context, Command command)
        {
            var envelope = new Envelope
                           {
                               payload = new Payload
                                         {
                                             type = Payload.Type.Action,
                                             action = new Action
                                                      {
                                                          type = Action.Type.Read
                                                      }
                                         }
                           };

            // Both branches cast to GetValueCommand. Raw ids are sent unconverted, and one ending
            // in "/" is sent with single set to false.
            if (command is IRawCommand)
            {
                var valueId = ((GetValueCommand)command).ValueId;
                envelope.payload.action.values.Add(new KeyValuePair { id = valueId, single = !valueId.EndsWith("/", StringComparison.OrdinalIgnoreCase) });
            }
            else
            {
                var valueId = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(((GetValueCommand)command).ValueId, out var single);

                // When ToX8 cannot convert the id, no request is yielded at all.
                if (valueId is null)
                    yield break;

                envelope.payload.action.values.Add(new KeyValuePair { id = valueId, single = single });
            }

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
            message.SetTimeout(TimeSpan.FromSeconds(30));
            message.Content = envelope;

            yield return message;
        }

        protected override IEnumerable<OutgoingMessage> OnGetValues(FlexaConversionContext context, Command command)
        {
            var valuesCommand = (GetValuesCommand)command;

            var envelope = new Envelope
                           {
                               payload = new Payload
                                         {
                                             type = Payload.Type.Action,
                                             action = new Action
                                                      {
                                                          type = Action.Type.Read
                                                      }
                                         }
                           };

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
            message.Content = envelope;

            // Adds 100 ms per requested id to the request's existing timeout, so 12 ids add 1.2 s;
            // ids skipped below still count.
            message.SetTimeout(message.Timeout + TimeSpan.FromMilliseconds(100 * valuesCommand.ValueIds.Length));

            foreach (var valueId in valuesCommand.ValueIds)
            {
                // Every id is converted here, unlike OnGetValue, which passes raw ids through; the
                // request is yielded even if none convert.
                var convertedValueId = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(valueId, out var single);

                if (convertedValueId is null)
                    continue;

                envelope.payload.action.values.Add(new KeyValuePair { id = convertedValueId, single = single });
            }

            yield return message;
        }

        protected override IEnumerable<OutgoingMessage> OnSetValue(FlexaConversionContext context, Command command)
        {
            var envelope = new Envelope
                           {
                               payload = new Payload
                                         {
                                             type = Payload.Type.Action,
                                             action = new Action
                                                      {
                                                          type = Action.Type.Write
                                                      }
                                         }
                           };

            // The command must be a MultiCommand; each sub-command becomes one pair, with
            // GetKeyValuePair building the value from the sub-command.
            foreach (var commandValue in ((MultiCommand)command).GetCommands())
            {
                string valueId;

                // Raw sub-commands keep their CommandId; the single flag from ToX8 is discarded
                // because writes do not use it.
                if (commandValue is IRawCommand)
                    valueId = commandValue.CommandId;
                else
                    valueId = DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(commandValue.CommandId, out _);

                if (valueId is null)
                    continue;

                var keyValue = GetKeyValuePair(valueId, commandValue);

                envelope.payload.action.values.Add(keyValue);
            }

            // No request is sent when no sub-command produced a pair.
            if (envelope.payload.action.values.Count == 0)
                yield break;

            // Two seconds per written value, clamped to 5..20 s: 1 value gives 5 s, 4 give 8 s,
            // and 15 give 20 s.
            var timeOut = envelope.payload.action.values.Count * 2;

            timeOut = timeOut < 5 ? 5 : timeOut > 20 ? 20 : timeOut;

            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
            message.SetTimeout(TimeSpan.FromSeconds(timeOut));
            message.Content = envelope;

            yield return message;
        }

        protected override IEnumerable<OutgoingMessage> OnKeepalive(FlexaConversionContext context, Command command)
        {
            // The cast only enforces that a HeartbeatCommand was passed.
            _ = (HeartbeatCommand)command;

            // Keepalives use a dedicated KeepaliveRequest with no envelope, and no timeout is set
            // here.
            var keepalive = new KeepaliveRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId());

            yield return keepalive;
        }
    }
}
