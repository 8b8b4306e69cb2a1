using System;

namespace DalroVio.Plugins
{
    /// <summary>
    /// A plugin host that tells when the plugins' automations are ready, so work that needs
    /// them (e.g. loading packages, starting updates) can wait for that moment.
    /// </summary>
    public interface IPluginHostSupportPluginsAutomations
    {
        event EventHandler<PluginHostPluginsAutomationsReadyEventArgs> OnPluginsAutomationsReady;
    }
}
