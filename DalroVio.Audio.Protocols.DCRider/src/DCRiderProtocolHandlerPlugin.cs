/*
 * Publishes the DC Rider protocol handler as a plug-in: one DCRiderProtocolHandler is created in
 * the static constructor, and every plug-in instance exposes that same object through Handlers.
 */
using DalroVio.Network;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.DCRider
{
    [DalroVio.Plugins.PluginInformationAttribute("A70CE25F-E0E8-458A-A867-8B9F803F3A53", "DC Rider protocol", typeof(ProtocolHandlerPlugin), Author = "Jane Doe", Description = "DC Rider protocol plug-in", LoadPriority = 130, Signature = "35D81A719864527CA9DB2AFA5F07EBF35488C83C47325B180C56C4FCB5DF8AB9E196FC9B820D827FCEBADC0215745C13DFE3082E9CC0B2A8FBC6C68F2BB9FDB0D6CA95078AAFB655EF91A62E1636FB911181EAED27C2AF0205F1B07FA523D6456CBEEB2A9FEC586955363864E43AB091AD454D442B284C01B5340B6220E83859", Version = "1.0.2.15")]
    public class DCRiderProtocolHandlerPlugin : ProtocolHandlerPlugin
    {
        /// <summary>
        /// Static, so the list and its single handler are shared by all instances of the plug-in.
        /// </summary>
        private static readonly List<IProtocolHandler> m_handlers;

        /// <summary>
        /// Yields from the shared list, so callers get a sequence rather than the list itself and
        /// cannot add to it through this property.
        /// </summary>
        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                foreach (var handler in m_handlers)
                {
                    yield return handler;
                }
            }
        }

        /// <summary>
        /// Runs once, before the type is first used.
        /// </summary>
        static DCRiderProtocolHandlerPlugin()
        {
            m_handlers = new List<IProtocolHandler>();
            m_handlers.Add(new DCRiderProtocolHandler());
        }

        // Constructors
        protected DCRiderProtocolHandlerPlugin(IProtocolHandlerPluginHost host) : base(host) { }
    }
}
