/*
 * Registers a protocol-handler plugin whose Handlers sequence yields one ProtocolHandler, created
 * once per process.
 */
using System.Collections.Generic;
using DalroVio.Network;
using DalroVio.Plugins;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    [PluginInformation("bf592e96-2b9a-499d-abc0-4d79c2236733", "QuattroCanaliNonDSP Protocol", typeof(ProtocolHandlerPlugin), Author = "Alex Example", Description = "The Plugin used to provide remote communication capabilities for QuattroCanaliNonDSP devices", Signature = "242F7338FB991B4966132D3E57E7AE93683372A5FAAB682EB9CFB8052FC0B16761DBC8BAA8E3CFBA4AC2C41F559FBCEC0AFD88D1073D015D6EBA2D5364C9A11D3F0E2F1ABBE90FDD183DC169F9B0407F7C686D03E054733EB9C7826D9A0222A45ACE89769D81A17CD64F4413AA2FC9C6CC521ABDB696724E06B46A631E61B822", Version = "2.2.3.15")]
    public class ProtocolPlugin : ProtocolHandlerPlugin
    {
        /// <summary>
        /// Shared by every plugin instance; the static constructor assigns it before first use.
        /// </summary>
        private static readonly IProtocolHandler m_Handler;

        /// <summary>
        /// Private, so only this class or reflection can create instances.
        /// </summary>
        private ProtocolPlugin(IProtocolHandlerPluginHost host)
            : base(host)
        {
        }

        public override IEnumerable<IProtocolHandler> Handlers
        {
            // Yields the same handler object on every enumeration.
            get { yield return m_Handler; }
        }

        static ProtocolPlugin()
        {
            m_Handler = new ProtocolHandler();
        }
    }
}
