using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.UI.SplashScreen;
using DalroVio.UI.ViewModels.SplashScreen;
using DalroVio.Windows.Plugins;
using ArmoniaProManager.Localization;
using ArmoniaProManager.Model;

namespace ArmoniaProManager.SplashScreen
{
    [Export(typeof(ISplashScreen))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ViewModel : DalroVio.UI.ViewModels.SplashScreen.SplashScreen
    {
        private readonly Host m_Host;

        [ImportingConstructor]
        public ViewModel(Host host) : base(host)
        {
            m_Host = host;
            DisplayName = host.Name;
            this.SetLocalized(x => x.ApplicationVersion, Helper.LocalizationSource, TextKeys.WindowSplashVersionFormat, null, host.Version.ToString(3), host.VersionSuffix);
            this.SetLocalized(x => x.ApplicationRevision, Helper.LocalizationSource, TextKeys.WindowSplashRevisionFormat, null, host.Version.Revision);
            this.SetLocalized(x => x.ApplicationDescription, Helper.LocalizationSource, TextKeys.WindowSplash_SubTitle);
            this.SetLocalized(x => x.Disclaimer, Helper.LocalizationSource, TextKeys.WindowSplashDescription);
            this.SetLocalized(x => x.Copyright, Helper.LocalizationSource, TextKeys.WindowSplashCopyrightFormat, null, CompanyName, host.CopyrightStartDate.Year, host.CopyrightEndDate.Year);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Searching runs on a background task so that activation returns at once and does not
            // wait for the plug-in scan.
            Task.Factory.StartNew(() =>
            {
               PrimaryMessage = "Searching for protocol plug-ins...";
                string[] unloadablePlugins;
                // ToArray runs the search now and provides the count shown in the next message.
                var protocolPlugins = PluginManager.FindPlugins<ProtocolHandlerPlugin>(m_Host.PluginsDirectory, out unloadablePlugins).ToArray();
                PrimaryMessage = string.Format("Searching for protocol plug-ins... ({0} found)", protocolPlugins.Length);

                PrimaryMessage = "Searching for model plug-ins...";
                var modelPlugins = PluginManager.FindPlugins<EntityModelPlugin>(m_Host.PluginsDirectory, out unloadablePlugins).ToArray();
                PrimaryMessage = string.Format("Searching for model plug-ins... ({0} found)", modelPlugins.Length);

                PrimaryMessage = "Searching for other plug-ins...";
                var otherPlugins = PluginManager.FindPlugins<WPFPlugin>(m_Host.PluginsDirectory, out unloadablePlugins).ToArray();
                PrimaryMessage = string.Format("Searching for other plug-ins... ({0} found)", otherPlugins.Length);
                
                TryClose();
            });
        }

    }
}
