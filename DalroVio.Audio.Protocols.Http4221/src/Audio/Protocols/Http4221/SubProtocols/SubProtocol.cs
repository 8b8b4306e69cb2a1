/*
 * Keeps two lookup tables for a protocol variant. Command types map to handlers that build
 * outgoing messages, and HTTP command ids map to handlers that turn replies into operations.
 * Subclasses fill both through the protected Register methods, and callers look handlers up with
 * the Try methods.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.SubProtocols
{
    internal abstract class SubProtocol
    {
        private readonly Dictionary<Type, HttpProtocolHandler.CommandHandler> m_commandsRegistry = new Dictionary<Type, HttpProtocolHandler.CommandHandler>();
        private readonly Dictionary<string, HttpProtocolHandler.HttpIncomingMessageHandler> m_httpOperationsRegistry = new Dictionary<string, HttpProtocolHandler.HttpIncomingMessageHandler>();

        /// <summary>
        /// Dictionary.Add throws on a repeated type or id, so each key can be registered only once.
        /// </summary>
        protected void RegisterCommand(Type type, HttpProtocolHandler.CommandHandler handler) => m_commandsRegistry.Add(type, handler);
        protected void RegisterHttpOperation(string commandId, HttpProtocolHandler.HttpIncomingMessageHandler handler) => m_httpOperationsRegistry.Add(commandId, handler);

        public bool TryGetCommandHandler(Type type, out HttpProtocolHandler.CommandHandler handler) => m_commandsRegistry.TryGetValue(type, out handler);
        public bool TryGetHttpOperationHandler(string commandId, out HttpProtocolHandler.HttpIncomingMessageHandler handler) => m_httpOperationsRegistry.TryGetValue(commandId, out handler);
    }
}
