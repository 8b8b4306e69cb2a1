/*
 * Exposes a protocol-handler plug-in whose only handler is one MezzoProtocolHanlder, created once
 * by the static constructor and kept in a static list that every instance shares; the Handlers
 * property streams that list to the host.
 */
using System.Collections.Generic;
using DalroVio.Plugins;
using DalroVio.Network;
using DalroVio.Audio.Protocols;

namespace DalroVio.Audio.Protocols.Mezzo
{
    [PluginInformation(
        "1c2fe571-9a21-48a1-be76-8c24683e0f96",
        "Mezzo protocol",
        typeof(ProtocolHandlerPlugin),
        Signature =
"B54B761A1C8C02A1A406083AE157790F1B7819753D1E640AA7D1D3C3A14123500968F3B51206AFDDAC7B6D9885FCE8F6CD391B191DFD2CF16F6C65DD6C5E79173E4DD149475231AD37E448ED4D03435102492C0340B2A16C546B4213AAA1F813FFF4E61134DAE998B3775999BEF8EEB18CC79BB777D7314A33C4D9D73F20092F",
        Version = "2.2.4.1",
        Author = "Sample Author",
        Description = "Mezzo protocol plug-in",
        LoadPriority = 130)]
    public class MezzoProtocolHandlerPlugin : ProtocolHandlerPlugin
    {
        private static readonly List<IProtocolHandler> m_handlers = new List<IProtocolHandler>();

        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                // Yielding each element, instead of returning the list, gives callers an iterator
                // that cannot be cast back to List to add or remove handlers.
                foreach (IProtocolHandler handler in m_handlers)
                    yield return handler;
            }
        }

        static MezzoProtocolHandlerPlugin()
        {
            m_handlers.Add(new MezzoProtocolHanlder());
        }

        protected MezzoProtocolHandlerPlugin(IProtocolHandlerPluginHost host) : base(host)
        { }
    }
}
