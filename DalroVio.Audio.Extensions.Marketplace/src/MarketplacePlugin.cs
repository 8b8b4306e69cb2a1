/*
 * Marketplace plugin that, on activation, adds a localized entry to the shell's More submenu which
 * opens the marketplace view model in a window. The entry can run only while the shell does not
 * lock user interaction. Property changes on the shell and on the installation system manager make
 * the entry re-check whether it can run. Deactivation detaches both event handlers.
 */
using System;
using DalroVio;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Globalization;
using DalroVio.Plugins;
using System.Windows;
using System.Windows.Controls;
using Armonia.Common;
using Armonia.Common.Plugins.Localization;
using Armonia.UI.Menu;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Menu;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.Marketplace.ViewModels;
using DalroVio.MVVM.Windows.Interfaces;
using System.ComponentModel;
using System.Threading.Tasks;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.Marketplace
{
    [PluginInformation("8c4cc635-43d5-45bf-bbbc-de51260e6aa9", "Marketplace", typeof(AudioSuitePlugin), Description = "Plugin that provides the armonia marketplace", Author = "John Smith", LoadPriority = 30, Signature = "B3BB747FFC54A4CFA933604593F3C328796384B260E29BC02E2E928D209F2381BFAC6B5D0861F8CAAA3B87B09C03A704D6CEFB80C1F01DEA718DCE34ACAA89CA184AF0CEF68C0C1229A50BA83EF6159F545B548C1C392EDB95F4A17F21BC56382C48ADBE921BDF661E8F1027CC599DD14B7F4AE5C33D142B2E003711A2E860A9", Version = "2.2.3.16")]
#pragma warning disable CS0618 // Type or member is obsolete
    public class MarketplacePlugin : AudioSuitePlugin
#pragma warning restore CS0618 // Type or member is obsolete
    {
#pragma warning disable CS0618 // Type or member is obsolete
        protected MarketplacePlugin(IAudioPluginHost host)
#pragma warning restore CS0618 // Type or member is obsolete
            : base(host)
        {
        }

        /// <summary>
        /// Stays null until OnActivate builds it, which is why both event handlers use a
        /// null-conditional call on it.
        /// </summary>
        private ActionMenuItem m_marketplaceActionMenuItem;

        protected override void OnActivate()
        {
            base.OnActivate();
            var shell = IoC.Get<IShell>();
            // Each subscription made here has a matching removal in OnDeactivate; leaving one out
            // keeps this plugin reachable from the publisher's event.
            InstallationSystemManager.Instance.PropertyChanged += installationSystemManagerOnPropertyChanged;
            shell.PropertyChanged += shellOnPropertyChanged;
            var localizationSource = new LocalizationSource(typeof(MarketplacePlugin).Assembly.GetName().Name,
                Helper.ExtractTableName(typeof(MarketplacePlugin)));
            // The pane is resolved once here and captured by the menu action, so each click shows
            // this same instance.
            var pane = IoC.Get<ViewModels.Marketplace>();
            pane.SetLocalized(x => x.DisplayName, localizationSource, TextKeys.Name);

            // The can-execute delegate reads LockUserInteraction each time it is evaluated, but
            // the menu item only re-runs it when ReEvaluateCanExecute is called, so the
            // property-change handlers below must call it.
            m_marketplaceActionMenuItem = new ActionMenuItem(
                    () => IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(rootViewModel: null, viewModel: pane), () => !shell.LockUserInteraction
                    , new Guid("2C86F012-1433-4436-8883-23991DA8B9A0"), Visibility.Visible) { Priority = 22 };
                m_marketplaceActionMenuItem.SetLocalized(x => x.DisplayName, localizationSource, TextKeys.Name);
                shell.MoreSubMenu.Items.Add(m_marketplaceActionMenuItem);
        }

        private void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // This string must match the shell's property name exactly, otherwise the entry
                // keeps its stale enabled state.
                case "LockUserInteraction":
                    m_marketplaceActionMenuItem?.ReEvaluateCanExecute();
                    break;
            }
        }

        private void installationSystemManagerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(InstallationSystemManager.IsDeployed):
                case nameof(InstallationSystemManager.IsDeploying):
                    // Re-evaluation is queued to the thread pool instead of running on the thread
                    // that raised the event.
                    Task.Run(() =>
                    {
                        m_marketplaceActionMenuItem?.ReEvaluateCanExecute();
                    });
                    break;
                // Changes to any other property leave the menu entry untouched.
                default:
                    break;
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            InstallationSystemManager.Instance.PropertyChanged -= installationSystemManagerOnPropertyChanged;
            // The shell is resolved again from the container to detach the handler that OnActivate
            // attached.
            IoC.Get<IShell>().PropertyChanged -= shellOnPropertyChanged;
        }
    }
}
