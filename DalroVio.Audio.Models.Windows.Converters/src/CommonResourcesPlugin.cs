/*
 * Registers the assembly with the plugin host as a WPF resources plugin that adds no behaviour of
 * its own, so loading the plugin brings in the assembly and its resources. The attribute carries
 * the identifier, display name, base plugin type, load priority, signature and version.
 */
using System.Windows;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Plugins;

namespace DalroVio.Audio.Models.Windows
{
    [PluginInformation(
        "59BD6B4B-C245-4EC1-A4EF-7A7E3D363FA1",
        "Common UI Resources",
        typeof(WpfResourcesPlugin),
        Author = "Alex Sample",
        Description = "Dummy plugin used load the current dll",
        LoadPriority = 90,
        Signature = "2153AA97BD344B7EF54E64848A6BD7843455FFF02EE990534E1C9E976AA6ED8B15982CF34AAC12B58B871CF308C14496D5169ADFBADB46E5628D05987D7BC702E6744CB76F6A815A3DF809EE2E410759A6A06DA36C8E76B4354A6E1363B1CF58A11297FAA801AAE7F639532C18B83FC9A911F8318C3556220D70188B1B40250C",
        Version = "1.1.1.16")]
    public class CommonResourcesPlugin : WpfResourcesPlugin
    {
        /// <summary>
        /// Hands the host straight to the base class and initialises nothing else.
        /// </summary>
        protected CommonResourcesPlugin(IEntityModelPluginHost host) : base(host)
        {
        }
    }
}
