/*
 * Converts raw Flexa traffic into typed incoming messages, turns device replies into operations,
 * and builds outgoing requests from commands. Translate inspects each entry: UDP buffers may
 * become discovery responses, and envelopes are sorted by payload type and by clientId. The
 * operation handlers take the context and envelope and return operations. The private readings and
 * special-action handlers dispatch through callback registries keyed by payload sub-type. Each
 * command handler casts the command to its expected type and yields exactly one OutgoingRequest
 * whose envelope is built in full before it is yielded. A probe request is tagged with ClientId
 * plus "PROBE", and Translate recognises replies carrying that same clientId as ProbeMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Flexa.Messages;
using DalroVio.Audio.Protocols.Flexa.Messages.Incoming;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.Enums;
using DalroVio.Network.Messages;
using DalroVio.Utilities;

namespace DalroVio.Audio.Protocols.Flexa
{
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        /// <summary>
        /// Returns null when the entry is not a FlexaHandleableEntry, when a UDP buffer is not a
        /// discovery reply, or when any exception is thrown while parsing. Callers must treat null
        /// as "nothing to handle".
        /// </summary>
        public override IncomingMessage Translate(Link from, HandleableEntry entry)
        {
            FlexaHandleableEntry flexaEntry = entry as FlexaHandleableEntry;
            if (flexaEntry == null)
                return null;

            BaseIncomingMessage incoming;
            try
            {
                // UDP entries carry a raw escaped byte buffer. Other entries already carry a
                // decoded Envelope and are classified by its payload.
                if (flexaEntry.IsUdp)
                {
                    byte[] buffer;
                    // The escaped range Data[Offset..Offset+Count] is turned into a fresh buffer,
                    // so the indices used below are relative to that buffer. A buffer shorter than
                    // two bytes makes the index below throw, and the catch turns that into null.
                    buffer = Utilities.GetUnescapedBuffer(flexaEntry.Data, flexaEntry.Offset, flexaEntry.Count);

                    if (buffer[1] == 0x3f)
                    {
                        GetDiscoveryInfoResponse response;
                        response = new GetDiscoveryInfoResponse(buffer, 0, buffer.Length);
                        // When the discovery reply could not supply its own identity, the sending
                        // link's UniqueId is forced onto it so the reply can still be matched to a
                        // device. This step is skipped when there is no link.
                        if (!response.IsInitialized && from != null)
                            response.ForceUniqueId(from.UniqueId);

                        incoming = response;
                    }
                    else
                    {
                        // Any other UDP content is ignored.
                        incoming = null;
                    }
                }

                else
                {
                    v1.Messages.BaseIncomingMessage response;
                    // Every envelope starts as a plain IncomingResponse. The branches below
                    // replace it with a more specific type, and anything that matches no branch is
                    // returned in this generic form.
                    response = new IncomingResponse(flexaEntry.Envelope);

                    // Login and logout are checked before the clientId tests, so they are
                    // classified the same way whoever sent them.
                    if (response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Specialaction && response.Content.payload.specialAction.type == global::Flexa.Protocol.SpecialAction.Type.Login)
                    {
                        // Only a successful login becomes an AuthenticationResponse. A failed or
                        // missing loginResponse stays a plain IncomingResponse.
                        if (response.Content.payload.specialAction.loginResponse?.result == global::Flexa.Protocol.Result.Success)
                            response = new AuthenticationResponse(flexaEntry.Envelope);
                    }
                    else if (response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Specialaction && response.Content.payload.specialAction.type == global::Flexa.Protocol.SpecialAction.Type.Logout)
                        response = new LogoutResponse(flexaEntry.Envelope);
                    else if (response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Readings || response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Alarm)
                    {
                        // Alarms always become events. Readings become events unless they are
                        // heartbeats, which stay a plain IncomingResponse.
                        if(response.Content.payload.type != global::Flexa.Protocol.Payload.Type.Readings || response.Content.payload.readings.type != global::Flexa.Protocol.Readings.Type.Heartbeat)
                            response = new EventMessage(flexaEntry.Envelope);
                    }
                    else if (response.Content.clientId == ClientId+"PROBE")
                        response = new ProbeMessage(flexaEntry.Envelope);
                    else if(response.Content.clientId != ClientId)
                    {
                        // Actions and special actions from another client are wrapped as
                        // ExternalUpdate. Other payload types from another client stay plain
                        // IncomingResponse.
                        if (response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Action || response.Content.payload.type == global::Flexa.Protocol.Payload.Type.Specialaction)
                        {
                            response = new ExternalUpdate(flexaEntry.Envelope);
                            if (response.Content.payload.type != global::Flexa.Protocol.Payload.Type.Specialaction && response.Content.payload.action != null)
                                response.Content.payload.action.type = global::Flexa.Protocol.Action.Type.Read;// coerce action to be a read!
                        }
                    }

                    incoming = response;
                }
            }
            catch(Exception)
            {
                incoming = null;
            }
            
            return incoming;
        }

        /// <summary>
        /// True when the envelope's clientId differs from this handler's ClientId, which is the
        /// same test Translate uses to spot external updates.
        /// </summary>
        private static bool IsExternalMessage(global::Flexa.Protocol.Envelope envelope)
        {
            return envelope.clientId != ClientId;
        }


        /// <summary>
        /// A probe is built only when the link manager is a ZmqLinkManager and the
        /// CommunicationManager from PIoC runs its public event socket in OneWayPublish mode.
        /// Otherwise the method returns null and no probe is sent.
        /// </summary>
        public override OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            if (manager is ZmqLinkManager &&
                PIoC.Get<CommunicationManager>().PublicEventSocketMode == PublicEventSocketRunMode.OneWayPublish)
            {
                // The discovery request is tagged with ClientId plus "PROBE" so that Translate
                // classifies its reply as a ProbeMessage.
                return new GetDiscoveryRequest(entity.CommunicationId, entity.GetConversionContext().GetUniqueMessageId())
                {
                    Content = {clientId = ClientId+"PROBE"}
                };
            }

            return null;
        }

        /// <summary>
        /// Yields one ReportReject and stops when the envelope has no getLoadImpedanceResponse.
        /// Otherwise it yields a single GetLoadImpedanceOperation for the reported channel.
        /// </summary>
        private static IEnumerable<Operation> handleGetLoadImpedanceOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            global::Flexa.Protocol.SpecialAction.GetLoadImpedanceResponse response = e.payload.specialAction.getLoadImpedanceResponse;
            if (response == null)
            {
                yield return new ReportReject("getLoadImpedanceResponse is null");
                yield break;
            }

            GetLoadImpedanceOperation operation = new GetLoadImpedanceOperation(response.channel)
            {
                NominalResistance = response.nominalResistance
            };
            // The three series are copied element by element in their original order, so index k
            // of Frequencies, Magnitudes and Phases describes the same point. For example,
            // frequency [100, 1000] becomes [100.0, 1000.0].
            operation.Frequencies.AddRange(response.frequency.Select(x => (double) x));
            operation.Magnitudes.AddRange(response.magnitude.Select(x => (double) x));
            operation.Phases.AddRange(response.phase.Select(x => (double) x));
            yield return operation;
        }
        /// <summary>
        /// Yields exactly one operation: a reject when the response is missing or reports a result
        /// other than Success, and an accept otherwise.
        /// </summary>
        private static IEnumerable<Operation> handleStartLoadImpedanceOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            global::Flexa.Protocol.SpecialAction.StartLoadImpedanceResponse response = e.payload.specialAction.startLoadImpedanceResponse;
            if (response == null)
            {
                yield return new ReportReject("startLoadImpedanceResponse is null");
                yield break;
            }

            // Any non-Success result is a reject that names the channel. For example, a failure on
            // channel 3 gives "Start load impedance failed on channel 3".
            if (response.result == global::Flexa.Protocol.Result.Success)
                yield return new ReportAccept();
            else
                yield return new ReportReject($"Start load impedance failed on channel {response.channel}");
        }

        /// <summary>
        /// Generic response operations always come first. Value operations follow only for Read and
        /// Write actions, so other action types yield only the generic result.
        /// </summary>
        private static IEnumerable<Operation> HandlePayloadActionOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            foreach (Operation op in HandleGenericResponseOperation(context,e))
                yield return op;

            if (e.payload.action.type == global::Flexa.Protocol.Action.Type.Read || e.payload.action.type == global::Flexa.Protocol.Action.Type.Write)
            {
                foreach (Operation op in HandleGetValueOperation(context,e))
                    yield return op;
            }
        }
        /// <summary>
        /// Heartbeats carry nothing to convert and are simply acknowledged.
        /// </summary>
        private static IEnumerable<Operation> HandleHertbeatOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            yield return new ReportAccept();
        }
        private static IEnumerable<Operation> HandleSpecialActionCopyOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            yield return new ReportAccept();
        }

        /// <summary>
        /// Looks up the callback by readings sub-type. An unregistered type yields an empty
        /// sequence, with neither accept nor reject. Unlike the yield-based handlers, this lookup
        /// runs as soon as the method is called, not when the result is enumerated.
        /// </summary>
        private static IEnumerable<Operation> HandlePayloadReadingsOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            if (!m_readingsOperationsRegistry.TryGetValue(e.payload.readings.type, out var callback))
                return Enumerable.Empty<Operation>();
            return callback(context, e);
        }

        /// <summary>
        /// Same dispatch as for readings, but keyed by special-action type. Unknown types produce
        /// no operations at all.
        /// </summary>
        private static IEnumerable<Operation> HandlePayloadSpecialActionOperations(FlexaConversionContext context, global::Flexa.Protocol.Envelope e)
        {
            if (!m_specialActionsOperationsRegistry.TryGetValue(e.payload.specialAction.type,out var callback))
                return Enumerable.Empty<Operation>();
            return callback(context, e);
        }

        /// <summary>
        /// This is an iterator, so the cast and the logging run only when the result is enumerated.
        /// A command of the wrong type throws InvalidCastException at that point.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetLiveImpedanceCommand(FlexaConversionContext context, Command command)
        {
            GetLiveImpedanceCommand cmd = (GetLiveImpedanceCommand)command;
            Console.WriteLine("===>>> Request LiveImpedance for channel "+cmd.Channel.ToString());
            // Each request gets a fresh id from the context, which is assumed to be how replies
            // are paired with requests.
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId,context.GetUniqueMessageId() ,6)
            {
                Content = new global::Flexa.Protocol.Envelope()
                {
                    payload = new global::Flexa.Protocol.Payload()
                    {
                        type = global::Flexa.Protocol.Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction()
                        {
                            type = global::Flexa.Protocol.SpecialAction.Type.GetLiveImpedance,
                            getLiveImpedance = new global::Flexa.Protocol.SpecialAction.GetLiveImpedance
                            {
                                channel = (uint)cmd.Channel,
                            }
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// Builds a ResetLiveImpedance special action for the command's channel. The log line, like
        /// the cast, runs only on enumeration.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleResetLiveImpedanceCommand(FlexaConversionContext context, Command command)
        {
            ResetLiveImpedanceCommand cmd = (ResetLiveImpedanceCommand)command;
            Console.WriteLine("===>>> Reset LiveImpedance for channel "+cmd.Channel.ToString());

            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6)
            {
                Content = new global::Flexa.Protocol.Envelope()
                {
                    payload = new global::Flexa.Protocol.Payload()
                    {
                        type = global::Flexa.Protocol.Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction()
                        {
                            type = global::Flexa.Protocol.SpecialAction.Type.ResetLiveImpedance,
                            resetLiveImpedance = new global::Flexa.Protocol.SpecialAction.ResetLiveImpedance()
                        }
                    }
                }
            };
            // The channel is set after construction. This has the same effect as setting it in the
            // initializer, but it requires resetLiveImpedance to be created above first.
            message.Content.payload.specialAction.resetLiveImpedance.channel = (uint)cmd.Channel;

            yield return message;
        }

        /// <summary>
        /// Sends the pilot-tone blink as a generic AnyCommand named "ToneGenerator" aimed at the
        /// Audiod destination, rather than as a dedicated special action.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleBlinkViaPilotToneCommand(FlexaConversionContext context, Command command)
        {
            BlinkViaPilotToneCommand cmd = (BlinkViaPilotToneCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            var anyComamnd = new global::Flexa.Protocol.SpecialAction.AnyCommand()
            {
                command = "ToneGenerator",
                dst = global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandDestinationCommand.Audiod
            };

            // The parameters are positional, so their order must stay channel index, time,
            // frequency, gain. The first two go in the unsigned field and the last two in the
            // float field.
            anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue() { u = (uint)cmd.ChannelIndex });
			anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue() { u = (uint)cmd.Time });
			anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue() { f = (float)cmd.Frequency });
			anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue() { f = (float)cmd.Gain });

			message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
						type = global::Flexa.Protocol.SpecialAction.Type.AnyCommand,
						anycommand = anyComamnd
                    }
                }
            };

            yield return message;
        }

        /// <summary>
        /// Requests the stored load impedance of one channel. The reply is turned into operations
        /// by handleGetLoadImpedanceOperations.
        /// </summary>
        private static IEnumerable<OutgoingMessage> handleGetLoadImpedanceCommand(FlexaConversionContext context, Command command)
        {
            GetLoadImpedanceCommand cmd = (GetLoadImpedanceCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6)
            {
                Content = new global::Flexa.Protocol.Envelope()
                {
                    payload = new global::Flexa.Protocol.Payload()
                    {
                        type = global::Flexa.Protocol.Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction()
                        {
                            type=global::Flexa.Protocol.SpecialAction.Type.GetLoadImpedance,
                            getLoadImpedance = new global::Flexa.Protocol.SpecialAction.GetLoadImpedance()
                            {
                                channel = (uint)cmd.Channel,
                            }
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// Asks the device to start a load impedance measurement on one channel. The reply is
        /// reported as accept or reject by handleStartLoadImpedanceOperations.
        /// </summary>
        private static IEnumerable<OutgoingMessage> handleStartLoadImpedanceCommand(FlexaConversionContext context, Command command)
        {
            StartLoadImpedanceCommand cmd = (StartLoadImpedanceCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6)
            {
                Content = new global::Flexa.Protocol.Envelope()
                {
                    payload = new global::Flexa.Protocol.Payload()
                    {
                        type = global::Flexa.Protocol.Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction()
                        {
                            type = global::Flexa.Protocol.SpecialAction.Type.StartLoadImpedance,
                            startLoadImpedance = new global::Flexa.Protocol.SpecialAction.StartLoadImpedance()
                            {
                                channel = (uint)cmd.Channel,
                            }
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// Forwards an arbitrary command name and parameter list to Audiod, mapping each parameter
        /// to a protocol value by its runtime type.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleFlexaAnyCommand(FlexaConversionContext context, Command command)
        {
            FlexaAnyCommand cmd = (FlexaAnyCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            var anyComamnd = new global::Flexa.Protocol.SpecialAction.AnyCommand()
            {
                command = cmd.Command,
                dst = global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandDestinationCommand.Audiod
            };

            // short and int go to the signed field, ushort and uint to the unsigned field, double
            // (narrowed to float) and float to the float field, and string to the string field.
            // Any other type throws ArgumentException during enumeration, before a message is
            // yielded. That includes long, byte, bool, a null entry, and a boxed type that differs
            // from those listed. For example, params {1, 2.5, "x"} become i=1, f=2.5, s="x".
            foreach (var param in cmd.Params)
            {
                if(param is short s)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { i = s });
                else if (param is int i)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { i = i });
                else if (param is ushort us)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { u = us });
                else if (param is uint ui)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { u = ui });
                else if (param is double d)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { f = (float)d });
                else if (param is float f)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { f = f }); 
                else if (param is string str)
                    anyComamnd.@params.Add(new global::Flexa.Protocol.SpecialAction.AnyCommand.AnyCommandValue { s = str }); 
                else
                    throw new ArgumentException("Unrecognized data type");
            }
            
            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.AnyCommand,
                        anycommand = anyComamnd
                    }
                }
            };

            yield return message;
        }

        /// <summary>
        /// The caller's UTCTime is ignored and replaced with the current UTC time when the sequence
        /// is enumerated, so the command object is changed as a side effect.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetTimeCommand(FlexaConversionContext context, Command command)
        {
            SetTimeCommand cmd = (SetTimeCommand)command;
            cmd.UTCTime = DateTime.UtcNow;
            // The invariant culture keeps the digits and separators the same on every machine. The
            // text is 24-hour with seconds precision and carries no time-zone marker, so the
            // device receives UTC time unmarked.
            var dt = cmd.UTCTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            Console.WriteLine("===>>> Set time command with value: "+dt);
            var message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);
            // This is the only request in this file given an explicit timeout, of two seconds.
            message.SetTimeout(TimeSpan.FromSeconds(2));
            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.SetTime,
                        setTime = new global::Flexa.Protocol.SpecialAction.SetTime()
                        {
                            time = dt
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// Applies both Dante interface configurations in one DanteApply request. Each is converted
        /// by its own GetEthernetConfig.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetDanteNetworkConfigCommand(FlexaConversionContext context, Command command)
        {
            SetDanteNetworkConfigCommand cmd = (SetDanteNetworkConfigCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6)
            {
                Content = new global::Flexa.Protocol.Envelope()
                {
                    payload = new global::Flexa.Protocol.Payload()
                    {
                        type = global::Flexa.Protocol.Payload.Type.Specialaction,
                        specialAction = new global::Flexa.Protocol.SpecialAction()
                        {
                            type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
                            networkingManagement = new global::Flexa.Protocol.SpecialAction.NetworkingManagement()
                            {
                                type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.DanteApply,
                                dante0 = cmd.Dante0.GetEthernetConfig(),
                                dante1 = cmd.Dante1.GetEthernetConfig()
                            }
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// DHCP sends only the type. Any other addressing value is treated as a static address and
        /// must carry its IP address, mask and gateway.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetEthernetConfigCommand(FlexaConversionContext context, Command command)
        {
            SetEthernetConfigCommand cmd = (SetEthernetConfigCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            var ethernet = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet();
            if (cmd.AddressingConfiguration == NetworkRouting.Dhcp)
            {
                ethernet.type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet.Type.Dhcp;
            }
            else
            {
                ethernet.type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet.Type.Staticip;
                ethernet.staticip = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Static()
                {
                    // The addresses travel as their ToString text. When no DNS server is given,
                    // the gateway's text is sent as the DNS server.
                    ip = cmd.IPAddress.ToString(),
                    netmask = cmd.SubnetMask.ToString(),
                    gateway = cmd.Gateway.ToString(),
                    dns = (cmd.Dns ?? cmd.Gateway).ToString(),
                };
            }

            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
                        networkingManagement = new global::Flexa.Protocol.SpecialAction.NetworkingManagement()
                        {
                            type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.EthernetApply,
                            ethernet = ethernet
                        }
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// AllApply sends the Ethernet and both Dante configurations together. NTP and VLAN are
        /// added only when supplied, so the protocol fields for any omitted parts stay unset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetFullNetworkConfigCommand(FlexaConversionContext context, Command command)
        {
            SetFullNetworkConfigCommand cmd = (SetFullNetworkConfigCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            var networkingManagement = new global::Flexa.Protocol.SpecialAction.NetworkingManagement()
            {
                type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.AllApply,
                ethernet = cmd.Eth.GetEthernetConfig(),
                dante0 = cmd.Dante0.GetEthernetConfig(),
                dante1 = cmd.Dante1.GetEthernetConfig()
            };

            // A null, empty or whitespace NTP value leaves the ntp block out entirely.
            if (!string.IsNullOrWhiteSpace(cmd.NTP))
            {
                networkingManagement.ntp = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Ntp()
                {
                    server = cmd.NTP
                };
            }

            // PortMode is optional. Without a value, no vlan block is sent.
            if (cmd.PortMode.HasValue)
            {
                networkingManagement.vlan = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Vlan()
                {
                    mode = cmd.PortMode.Value
                };
            }

            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
                        networkingManagement = networkingManagement
                    }
                }
            };
            yield return message;
        }

        /// <summary>
        /// Sends NtpApply with the server exactly as given. Unlike the full configuration, a blank
        /// value is not filtered out here.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetNtpCommand(FlexaConversionContext context, Command command)
        {
            SetNtpCommand cmd = (SetNtpCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
                        networkingManagement = new global::Flexa.Protocol.SpecialAction.NetworkingManagement()
                        {
                            type = global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.NtpApply,
                            ntp = new global::Flexa.Protocol.SpecialAction.NetworkingManagement.Ntp
                            {
                                server = cmd.NTP
                            }
                        }
                    }
                }
            };

            yield return message;
        }

        /// <summary>
        /// The single boolean chooses between the Wifi0On and Wifi0Off networking types. No other
        /// networking fields are set.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetWifiPowerCommand(FlexaConversionContext context, Command command)
        {
            SetWifiPowerCommand cmd = (SetWifiPowerCommand)command;
            OutgoingRequest message = new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6);

            message.Content = new global::Flexa.Protocol.Envelope()
            {
                payload = new global::Flexa.Protocol.Payload()
                {
                    type = global::Flexa.Protocol.Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.NetworkingManagement,
                        networkingManagement = new global::Flexa.Protocol.SpecialAction.NetworkingManagement()
                        {
                            type = cmd.TurnWifiOn ? global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.Wifi0On : global::Flexa.Protocol.SpecialAction.NetworkingManagement.Type.Wifi0Off
                        }
                    }
                }
            };
            yield return message;
        }
    }
}
