/*
 * Exposes the DSP4 protocol handler to the plugin host: the attribute describes the plugin, and
 * Handlers yields a single handler.
 */
using System.Collections.Generic;
using DalroVio.Network;
using DalroVio.Plugins;

namespace DalroVio.Audio.Protocols.DSP4
{
    [PluginInformation("2c620821-2391-4ba2-aeb9-26d863411631", "DSP4 Protocol", typeof(ProtocolHandlerPlugin), Author = "Example Devices Ltd. & Jane Doe", Signature = "7EB7C526FD184AC72FCF2608BE7C94740CAF044A95AA361AF997094A3BA0A6F6EFA47FE63391B126CB18BFCF5CC8DD5A735FDBAFF2FF0C72231B91EFF4EB4C0B1B8E6BF3458DEB8C1051542D3DA338F3B7EE5326ACA64F70849A4DCE0F571F704EE0E4B14FC89AD5B7B3042DDFDEF4E0AB78217AF5A1BC5AAB84294D0E9F0DEA", Version="2.2.4.1", Description = "The Plugin used to provide remote communication capabilities for DSP4-based devices", LoadPriority = 130)]
    public class ProtocolPlugin : ProtocolHandlerPlugin
    {
        public override IEnumerable<IProtocolHandler> Handlers
        {
            get
            {
                yield return m_Handler;
            }
        }

        /// <summary>
        /// Static and readonly, so one ProtocolHandler is created per type and shared by every
        /// plugin instance; Handlers always yields exactly this object.
        /// </summary>
        private static readonly IProtocolHandler m_Handler = new ProtocolHandler();

        /// <summary>
        /// Private, so the plugin can only be built from inside the class or by reflection; the
        /// host goes straight to the base class.
        /// </summary>
        private ProtocolPlugin(IProtocolHandlerPluginHost host) : base(host)
        {
        }
    }
}
