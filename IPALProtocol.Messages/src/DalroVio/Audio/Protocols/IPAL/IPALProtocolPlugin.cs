/*
 * Registers the IPAL protocol with the DalroVio plug-in system. The attribute gives its identity
 * and load priority. Handlers yields one IPALProtocolHandler, which the static constructor creates
 * once, so every plug-in instance hands out that same handler.
 */
using DalroVio.Network;
using DalroVio.Plugins;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.IPAL
{ 
    [PluginInformation("9E1EB068-49C6-4C8F-8C26-4782C971B2B0",
        "IPAL protocol",
        typeof(ProtocolHandlerPlugin),
        Author = "Alex Sample",
        Version = "2.2.4.1",
        LoadPriority = 130,
        Description = "IPAL protocol plug-in",
        Signature = "7E3F0F9FD92B93E0BB2FB13D14C9E2C66CDA1569645EFBA9482FF886690D469575810AB14276C7A445A0575AEABDC1B42D0BD0DF077DF913D61DD9805DA69B5CD2C6327EDFA85D22F29F40935076363C95632B4086366AB19DD80A1F4EA38AFA654A84951C180B5F702027821C0349CB63C9482C270199AE769A1BD9AE4197BD")]
    public class IPALProtocolPlugin : ProtocolHandlerPlugin
    {
        /// <summary>
        /// Because the field is static, the handler is built before any instance exists and is
        /// shared by all instances.
        /// </summary>
        private static readonly IProtocolHandler m_Handler;

        static IPALProtocolPlugin()
        {
            m_Handler = new IPALProtocol.IPALProtocolHandler();
        }

        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                yield return m_Handler;
            }
        }

        protected IPALProtocolPlugin(IProtocolHandlerPluginHost host) : base(host)
        {

        }
    }
}
