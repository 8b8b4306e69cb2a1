/*
 * Translates audio commands into PBusX requests and PBusX replies back into operations, using four
 * lookup tables that the constructor and subclasses fill in. An outgoing command is matched to a
 * helper routine by its own type or its nearest registered base type; if none matches, the base
 * handler is used. Incoming bytes become one handleable entry per valid message. Translate then
 * turns that entry into a typed response, either through a data handler keyed by reference id or
 * by inspecting collection IDs. Convert checks the response against its request and dispatches it
 * by runtime type, while grouped exchanges are dispatched by a key made from their requests'
 * reference ids. Every key can be registered only once, because each table uses Dictionary.Add,
 * which throws on duplicates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.Raw;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Audio.Protocols.PBusX.Messages;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.PBusX
{
	/// <summary>Garsalin PBusX protocol handler.</summary>
	/// <remarks>
	/// <para>Converts commands to protocol messages.</para>
	/// <para>Converts protocol messages to operations.</para>
	/// <para>Handles multi-command and multi-response translation.</para>
	/// </remarks>
	/// <inheritdoc />
	public abstract class PBusXEasyProtocolHandler : EasyProtocolHandler
	{
		/// <summary>
		/// The protocol helper.
		/// </summary>
		protected PBusXProtocolHelper ProtocolHelper { get; }

		/// <summary>
		/// Keyed by command type. Lookups walk up the inheritance chain, so an entry for a base
		/// class also serves unregistered subclasses, and an exact match wins over a base match.
		/// </summary>
		private readonly Dictionary<Type, CommandHandler> m_commandHandlers;

		/// <summary>
		/// Keyed by an incoming message's untagged reference id. Translate checks this table before
		/// anything else, so an entry here overrides the collection-ID recognition there.
		/// </summary>
		private readonly Dictionary<string, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback>
			m_dataHandlers;

		/// <summary>
		/// Keyed by the exact runtime type of a translated response. Convert does no base-type walk
		/// here, so a subclass of a registered response type is rejected unless it is registered
		/// itself.
		/// </summary>
		private readonly Dictionary<Type, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingMessageHandlerCallback>
			m_messageHandlers;

		/// <summary>
		/// Keyed by a group id. That id must equal the string the multi-entry Convert builds by
		/// joining the requests' untagged reference ids with underscores; otherwise the group falls
		/// through to the base conversion.
		/// </summary>
		private readonly Dictionary<string, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.MultiIncomingMessageHandlerCallback>
			m_multiMessageHandlers;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="protocolHelper"></param>
		protected PBusXEasyProtocolHandler(PBusXProtocolHelper protocolHelper)
		{
			// All tables are created before the registrations below. Subclass constructors run
			// after this one and also add to these tables, so they must already exist.
			m_messageHandlers = new Dictionary<Type, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingMessageHandlerCallback>();
			m_commandHandlers = new Dictionary<Type, CommandHandler>();
			m_dataHandlers = new Dictionary<string, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback>();
			m_multiMessageHandlers = new Dictionary<string, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.MultiIncomingMessageHandlerCallback>();
			ProtocolHelper = protocolHelper;

			// Read commands. The raw value read shares the same helper routine as the typed
			// single-value read.
			RegisterCommandHandler<GetValuesCommand>(ProtocolHelper.HandleGetValuesCommand);
			RegisterCommandHandler<GetValueCommand>(ProtocolHelper.HandleGetValueCommand);
			RegisterCommandHandler<GetRawValueCommand>(ProtocolHelper.HandleGetValueCommand);
			RegisterCommandHandler<ReadRawAreaCommand>(ProtocolHelper.HandleReadRawAreaCommandCommand);
			RegisterCommandHandler<ReadSubAreasValuesCommand>(ProtocolHelper.HandleReadSubAreasValuesCommand);
			RegisterCommandHandler<ReadCrcCommand>(ProtocolHelper.HandleReadCrcCommand);

			// A MultiCommand goes to the batch-set routine. Each single-value setter below maps to
			// one shared set routine, so adding a new setter type only needs a line here, unless
			// it derives from a type that is already listed.
			RegisterCommandHandler<MultiCommand>(ProtocolHelper.HandleSetValuesCommand);
			RegisterCommandHandler<SetThreshold>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetTaps>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetSampleRate>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetGain>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetMute>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetDelay>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetPolarity>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetEnable>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetFrequency>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetSlope>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetSlopeInt>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetSlopeUInt>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetAlignment>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetQ>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetType>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetTypeUint>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetTypeShort>(ProtocolHelper.HandleSetValueCommand);
			
			RegisterCommandHandler<SetEnumValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetIntValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetUIntValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetStringValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetDoubleValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetDoubleArrayValue>(ProtocolHelper.HandleSetValueCommand);

			RegisterCommandHandler<SetIntRawValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetStringRawValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetDoubleRawValue>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetRawEnable>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<SetDoubleArrayRawValue>(ProtocolHelper.HandleSetValueCommand);

			RegisterCommandHandler<WriteRawInt16Area>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawUInt16Area>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawInt32Area>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawUInt32Area>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawStringArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawDoubleArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawFloatArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawByteArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawSByteArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawByteArrayArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawBoolArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawCharArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawFloatArrayArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawIPAddressArea>(ProtocolHelper.HandleSetValueCommand);
			RegisterCommandHandler<WriteRawPhysicalAddressArea>(ProtocolHelper.HandleSetValueCommand);

			// Multi command handlers first
			RegisterMessageHandler<MultiReadResponse>(ProtocolHelper.HandleMultiReadResponse);
			// Translate produces exactly these two response types when every collection carries
			// one of the two multi-read IDs, so these entries complete the read path registered
			// above. A subclass registering either type again would throw.
			RegisterMessageHandler<MultiReadCrcResponse>(ProtocolHelper.HandleMultiReadCrcResponse);
		}

		/// <summary>
		/// Recursive search up the inheritance chain. For example, an unregistered class deriving
		/// from SetGain resolves to the set routine registered for SetGain. The search ends with
		/// false once BaseType of object yields null.
		/// </summary>
		private bool tryGetCallback(Type type, [MaybeNullWhen(false)] out CommandHandler callback)
		{
			// The out parameter is assigned up front so that it is defined on the null-type exit.
			callback = null;
			if (type == null)
				return false;

			if (m_commandHandlers.TryGetValue(type, out callback))
				return true;

			// The recursion is only as deep as the command's inheritance chain.
			return tryGetCallback(type.BaseType, out callback);
		}

		/// <summary>
		/// Registers the specified command handler.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="handler"></param>
		protected void RegisterCommandHandler<T>(CommandHandler handler) where T : Command
		{
			// Keys on the exact type only; subclasses are resolved at lookup time. A duplicate
			// type throws ArgumentException, so a subclass cannot re-register a type the
			// constructor already added.
			m_commandHandlers.Add(typeof (T), handler);
		}

		/// <summary>
		/// Registers the specified data handler.
		/// </summary>
		/// <param name="messageId"></param>
		/// <param name="handler"></param>
		protected void RegisterDataHandler(string messageId, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback handler)
		{
			// A duplicate message id throws, so each reference id can have only one data handler.
			m_dataHandlers.Add(messageId, handler);
		}

		/// <summary>
		/// Registers the dynamic multi message.
		/// </summary>
		/// <param name="multiMessage">The multi message.</param>
		/// <param name="dataHandler">The incoming data callback handler.</param>
		/// <param name="messageHandler">The incoming message callback handler.</param>
		/// <param name="multiMessageHandler">The incoming multi-message callback handler used only when the whole incoming message is ready.</param>
		/// <param name="messagePartHandler">The incoming multi-message callback handler used when a possible incoming message is ready.</param>
		/// <typeparam name="TSingleMessageResponse">The type of the single message response.</typeparam>
		protected void RegisterDynamicMultiMessage<TSingleMessageResponse>(
			PBusXOutgoingMultiMessage multiMessage,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback dataHandler,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingMessageHandlerCallback messageHandler,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.MultiIncomingMessageHandlerCallback multiMessageHandler,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback? messagePartHandler = null)
			where TSingleMessageResponse : PBusXIncomingMessage
		{
			// A one-part multi-message is handled like an ordinary request: its only part's id
			// selects dataHandler in Translate. Convert finds messageHandler by the runtime type
			// of what dataHandler returns, so that object must be exactly TSingleMessageResponse
			// for the callback to run.
			if (multiMessage.Count == 1)
			{
				RegisterDataHandler(multiMessage[0].UntaggedReferenceId, dataHandler);
				RegisterMessageHandler<TSingleMessageResponse>(messageHandler);
			}
			else
			{
				// With several parts, each part's id maps to messagePartHandler when one is given.
				// Without it, the parts fall through to Translate's collection-ID checks. The
				// assembled group is then handled by the multi handler registered under the group
				// id.
				if (messagePartHandler != null)
					foreach (var message in multiMessage)
						RegisterDataHandler(message.UntaggedReferenceId, messagePartHandler);

				RegisterMultiMessageHandler(multiMessage.UntaggedReferenceId, multiMessageHandler);
			}
		}
		/// <summary>
		/// Registers the specified message.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="handler"></param>
		protected void RegisterMessageHandler<T>(MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingMessageHandlerCallback handler)
			where T : PBusXIncomingMessage
		{
			// Exact-type key: Convert compares GetType() directly, so registering a base response
			// type does not cover its subclasses.
			m_messageHandlers.Add(typeof (T), handler);
		}

		/// <summary>
		/// Registers the meters message.
		/// </summary>
		/// <param name="meterMessage">The meter message.</param>
		/// <param name="dataHandler">The incoming data callback handler.</param>
		/// <param name="messageHandler">The incoming message callback handler.</param>
		/// <param name="multiMessageHandler">The incoming multi-message callback handler.</param>
		/// <typeparam name="TSingleMeterResponse">The type of the single meter response.</typeparam>
		protected void RegisterMetersMessage<TSingleMeterResponse>(
			PBusXOutgoingMultiMessage meterMessage,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingDataHandlerCallback dataHandler,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.IncomingMessageHandlerCallback messageHandler,
			MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.MultiIncomingMessageHandlerCallback multiMessageHandler)
			where TSingleMeterResponse : PBusXIncomingMessage
		{
			// Every meter part is parsed as a PBusXMeterResponse, whatever its id. This routine is
			// only used when meterMessage has more than one part; a one-part meter message uses
			// dataHandler instead.
			PBusXIncomingMessage GenericMeterDataHandler(byte[] buffer, int offset, int count)
			{
				return new PBusXMeterResponse(buffer, offset, count);
			}
			RegisterDynamicMultiMessage<TSingleMeterResponse>(meterMessage, dataHandler, messageHandler, multiMessageHandler, GenericMeterDataHandler);
		}

		/// <summary>
		/// Registers the multi message handler.
		/// </summary>
		/// <param name="id">The multi message identifier.</param>
		/// <param name="handler">The incoming multi-message callback handler.</param>
		protected void RegisterMultiMessageHandler(string id, MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>.MultiIncomingMessageHandlerCallback handler)
		{
			// The id must match the underscore-joined key built in the multi-entry Convert, or the
			// handler is never reached.
			m_multiMessageHandlers.Add(id, handler);
		}

		/// <summary>
		/// The local table is searched first, including base types, and the base handler only when
		/// that search fails.
		/// </summary>
		protected override bool TryGetCommandHandler(ConversionContext context, Type commandType, [MaybeNullWhen(false)] out CommandHandler callback)
		{
			return tryGetCallback(commandType, out callback) || base.TryGetCommandHandler(context, commandType, out callback);
		}

		/// <inheritdoc />
		public override IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
		{
			// Messages that are not PBusX are passed to the base conversion unchanged.
			if (incomingMessage is PBusXIncomingMessage message)
			{
				if (!message.IsValid)
				{
					yield return new ReportReject("Invalid response");
					yield break;
				}

				// The request is null when the outgoing message is not PBusX. In that case the
				// request/response check below is skipped entirely, and the reply goes straight on
				// to handler dispatch.
				var request = outgoingMessage as PBusXOutgoingMessage;

				string? error;
				if (request != null && !IsValidResponse(request, message, out error))
				{
					yield return new ReportReject(error);
					yield break;
				}

				// All is true on an empty sequence, so a valid response with no collections is
				// accepted here without any handler running. The same happens when every
				// collection is a model-name or IP-address network value.
				if (message.Collections.All(x => x.ID == (uint)PBusXLoadNetworkValuesPacketIDs.ThresholdModelName || x.ID == (uint)PBusXLoadNetworkValuesPacketIDs.IPAddress))
				{
					yield return new ReportAccept();
					yield break;
				}

				// Dispatch uses the exact runtime type chosen by Translate. A type with no entry
				// yields a reject that names the type.
				var messageType = message.GetType();
				if (m_messageHandlers.TryGetValue(messageType, out var callback))
				{
					foreach (var operation in callback(context.RemoteEntity, request, message))
						yield return operation;
				}
				else
				{
					yield return new ReportReject($"Response '{messageType}' not supported");
				}
			}
			else
			{
				foreach (var operation in base.Convert(context, outgoingMessage, incomingMessage))
					yield return operation;
			}
		}

		/// <inheritdoc />
		public override IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
		{
			// Entries whose outgoing message is not PBusX are dropped from the key. For example,
			// requests with ids "A" and "B" give the key "A_B", and order matters, so "B_A" is a
			// different key.
			var id = string.Join("_", entries.Select(x => x.OutgoingMessage).OfType<PBusXOutgoingMessage>().Select(x => x.UntaggedReferenceId));
			if (m_multiMessageHandlers.TryGetValue(id, out var callback))
				return callback(context.RemoteEntity, entries);

			return base.Convert(context, entries);
		}

		/// <summary>
		/// Determines whether the specified response is valid.
		/// </summary>
		/// <param name="outgoingMessage">The outgoing message.</param>
		/// <param name="incomingMessage">The incoming message.</param>
		/// <param name="error">The error; <c>null</c> if is valid response.</param>
		/// <returns><c>true</c> if is valid response; <c>false</c> otherwise.</returns>
		public static bool IsValidResponse(OutgoingMessage outgoingMessage, IncomingMessage incomingMessage, [MaybeNullWhen(true)] out string? error)
		{
			// A failed cast gives null, so a message that is not PBusX is reported as "Null
			// request" or "Null response" instead of throwing.
			return IsValidResponse(
				outgoingMessage as PBusXOutgoingMessage,
				incomingMessage as PBusXIncomingMessage,
				out error);
		}

		/// <summary>
		/// Determines whether the specified response is valid.
		/// </summary>
		/// <param name="request">The outgoing message.</param>
		/// <param name="response">The incoming message.</param>
		/// <param name="error">The error; <c>null</c> if is valid response.</param>
		/// <returns><c>true</c> if is valid response; <c>false</c> otherwise.</returns>
		public static bool IsValidResponse(PBusXOutgoingMessage? request, PBusXIncomingMessage? response, [MaybeNullWhen(true)] out string? error)
		{
			// Checks run in this order: response present, request present, equal collection
			// counts, then ID, Address and Size compared pair by pair by index. The first failure
			// returns, so collections in a different order fail even if they hold the same items.
			if (response != null)
			{
				if (request != null)
				{
					if (request.Collections.Count != response.Collections.Count)
					{
						error = "Mismatching collections count";
						return false;
					}

					for (var i = 0; i < request.Collections.Count; ++i)
					{
						var outgoingParameter = request.Collections[i];
						var incomingParameter = response.Collections[i];

						if (outgoingParameter.ID != incomingParameter.ID ||
						    outgoingParameter.Address != incomingParameter.Address ||
						    outgoingParameter.Size != incomingParameter.Size)
						{
							// Reports only the first differing field, in ID, Address, Size
							// priority. For example, if both the address and the size differ, the
							// error is "Invalid Address".
							error = outgoingParameter.ID != incomingParameter.ID
										? "Invalid ID"
										: outgoingParameter.Address != incomingParameter.Address
											? "Invalid Address"
											: "Invalid size";

							LogManager.WriteTrace($"{typeof (PBusXEasyProtocolHandler)}: invalid reply -> {error}");
							return false;
						}
					}
				}
				else
				{
					error = "Null request";
					return false;
				}
			}
			else
			{
				error = "Null response";
				return false;
			}

			// Reached only when every pair matched. Two empty collection lists therefore count as
			// a valid response.
			error = null;
			return true;
		}

		/// <inheritdoc />
		public override HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
		{
			// The whole span is parsed as one message. If it is not valid, the base slicer handles
			// the same bytes instead.
			var message = new PBusXIncomingMessage(buffer, offset, count);
			if (!message.IsValid)
				return base.Slice(link, buffer, offset, count);

			// The entry carries the parsed message, so Translate reuses it without parsing the
			// bytes again.
			return new HandleableEntry[] { new PBusXHandleableEntry(this, buffer, offset, count, message) };
		}

		/// <inheritdoc />
		public override IncomingMessage? Translate(Link link, HandleableEntry entry)
		{
			// Entries that this Slice did not create go to the base translation.
			if (entry is PBusXHandleableEntry pentry)
			{
				var buffer = entry.Data;
				var offset = entry.Offset;
				var size = entry.Count;
				var message = pentry.Message;
				// A data handler registered for the reference id takes priority over the
				// collection-ID recognition below.
				if (m_dataHandlers.TryGetValue(message.UntaggedReferenceId, out var dhHandler))
					return dhHandler(buffer, offset, size);

				// This guard matters because All is true on an empty list. Without it, a message
				// with no collections would become a MultiReadResponse.
				if (message.Collections.Count > 0)
				{
					if (message.Collections.All((x) => x.ID == (uint)PBusXMultiReadEntryPointPacketIDs.ThresholdModelName))
						return new MultiReadResponse(buffer, offset, size);
					
					// Mixed IDs match neither check, so such a message falls through as a plain
					// message.
					if (message.Collections.All((x) => x.ID == (uint)PBusXMultiReadEntryPointPacketIDs.CalculateCrcBlock))
						return new MultiReadCrcResponse(buffer, offset, size);
				}

				// A plain PBusXIncomingMessage then needs an entry for that exact type in the
				// message table. Otherwise Convert rejects it, unless its collections are all
				// model-name or IP-address network values.
				return message;
			}

			return base.Translate(link, entry);
		}
	}
}
