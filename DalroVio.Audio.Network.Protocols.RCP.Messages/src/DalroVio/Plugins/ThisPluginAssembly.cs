/*
 * Exposes the plugin assembly's version as a compile-time string constant.
 */
using DalroVio.Plugins;

namespace DalroVio.Plugins
{
    static class ThisPluginAssembly
    {
        public const string Version = "2.2.4.1";
    }
}
