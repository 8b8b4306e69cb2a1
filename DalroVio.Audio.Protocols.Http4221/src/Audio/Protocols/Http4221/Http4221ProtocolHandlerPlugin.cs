/*
 * Exposes three protocol handlers to the plugin host: ViewsHost, WallMount and Verso. The static
 * constructor creates one shared list of these handlers. Every plugin instance therefore hands out
 * the same handler objects through Handlers.
 */
using DalroVio.Network;
using DalroVio.Plugins;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221;

[PluginInformation(
        "a914f044-38af-4a97-a4d1-6a61b21370a1",
        "4221 Http protocol",
        typeof(ProtocolHandlerPlugin),
        LoadPriority = 130,
        Author = "Sam Placeholder",
        Description = "4221 http protocol plug-in",
        Version = "2.3.3.15",
        Signature = "68265C7E28F2F32BF2A793677521AF54FFE3DA33ECC4CD1208BB72AFFFF23D689BE549393E79E9CFB7F912B2B70F7E8E21FD512A0D7EB4AC3836111E5BED23D3F787C1C14A666140AFEA4F01B0F0B1289C5F9FBA4942744EB00880FF8E3F9C8F619E1C9772DEBE241BD4D1FA713FD6287B086139071638BCE4B652187D9BD3A6"
    )]
public class Http4221ProtocolHandlerPlugin : ProtocolHandlerPlugin
{
    /// <summary>
    /// Shared by all instances of the plugin and filled once by the static constructor.
    /// </summary>
    private static readonly List<IProtocolHandler> m_Handlers;

    public override IEnumerable<IProtocolHandler> Handlers
    {
        get
        {
            // Yields the items one by one, so callers get an iterator and not the list itself.
            foreach (var handler in m_Handlers)
                yield return handler;
        }
    }

    /// <summary>
    /// Runs once, before the type is first used, so the list is filled before any instance reads
    /// Handlers.
    /// </summary>
    static Http4221ProtocolHandlerPlugin()
    {
        m_Handlers = new List<IProtocolHandler>();

        m_Handlers.Add(new ViewsHostProtocolHandler());
        m_Handlers.Add(new WallMountProtocolHandler());
        m_Handlers.Add(new VersoProtocolHandler());
    }

    protected Http4221ProtocolHandlerPlugin(IProtocolHandlerPluginHost host) : base(host)
    {
    }
}
