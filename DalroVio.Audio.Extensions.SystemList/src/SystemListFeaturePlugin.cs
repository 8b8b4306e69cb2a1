using Armonia.Common;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.SystemList.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;

namespace DalroVio.Audio.Extensions.SystemList;

/// <summary>
/// The system list extension: on activation it puts the (MEF-exported) system list pane into the
/// shell's panes and takes it out again on deactivation. The pane takes this plug-in's guid.
/// </summary>
[PluginInformation("F2AD180F-6DFC-456F-9ACB-3240E2DD7A2B", "System list", typeof(AudioSuitePlugin),
    Description = "System list: devices and SpeakerMates with their status, standby and firmware update",
    Version = "1.0.0.0")]
public class SystemListFeaturePlugin : AudioSuitePlugin
{
    private SystemListFeature m_pane;

    protected SystemListFeaturePlugin(IAudioPluginHost host)
        : base(host)
    {
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        var shell = IoC.Get<IShell>();
        m_pane = IoC.Get<SystemListFeature>();
        if (!shell.Panes.Contains(m_pane))
            shell.Panes.Add(m_pane);
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (m_pane != null)
        {
            IoC.Get<IShell>().Panes.Remove(m_pane);
            m_pane = null;
        }
    }
}
