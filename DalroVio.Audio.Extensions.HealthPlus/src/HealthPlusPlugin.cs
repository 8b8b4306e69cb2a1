using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Armonia.Common;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Menu;
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.Options;
using DalroVio.Audio.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Extensions.HealthPlus
{
    /// <summary>
    /// Plug-in of the health extension: it puts an entry in the shell's "more" menu that opens the
    /// health shell (ViewModels.HealthPlus, with its pages: diagnosis, amplifiers, inputs, speakers, mains,
    /// measurements and event history), and a group of the options window
    /// with the diagnosis options. The guids are not given by the
    /// sources.
    /// </summary>
    [PluginInformation("5B0F2E7C-7E43-4C7B-9D0A-6C1B2D4E8F31"
         , "Health Plus"
         , typeof(AudioSuitePlugin)
         , Description = "Plugin that provides the system health pages: speaker line diagnosis, amplifiers, inputs, speakers, mains, measurements and event history"
         , Version = "1.0.0.0"
         )]
#pragma warning disable CS0618 // Type or member is obsolete
    public class HealthPlusPlugin : AudioSuitePlugin
#pragma warning restore CS0618 // Type or member is obsolete
    {
        private ActionMenuItem m_healthActionMenuItem;
        private OptionItemGroup m_optionsGroup;

#pragma warning disable CS0618 // Type or member is obsolete
        protected HealthPlusPlugin(IAudioPluginHost host)
#pragma warning restore CS0618 // Type or member is obsolete
            : base(host)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            var shell = IoC.Get<IShell>();
            shell.PropertyChanged += shellOnPropertyChanged;

            var pane = IoC.Get<ViewModels.HealthPlus>();

            m_healthActionMenuItem = new ActionMenuItem(
                () => IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(rootViewModel: null, viewModel: pane), () => !shell.LockUserInteraction
                , new Guid("0D7A4C52-3E9B-4F61-A8C2-5E1F7B9D3A60"), Visibility.Visible);
            m_healthActionMenuItem.SetLocalized(x => x.DisplayName, TextKeysHealthPlus.Diagnosis);
            shell.MoreSubMenu.Items.Add(m_healthActionMenuItem);

            // The diagnosis thresholds are edited on a page of the options window.
            m_optionsGroup = new OptionItemGroup(new Guid("9E4B2A17-C6D3-4F08-B5E1-3A7C9D2F6B84"));
            m_optionsGroup.SetLocalized(x => x.DisplayName, TextKeysHealthPlus.Diagnosis);
            var optionItem = new DiagnosisOptionItem(pane.HealthMenuItems.OfType<ViewModels.Diagnostics>().First());
            optionItem.SetLocalized(x => x.DisplayName, TextKeysHealthPlus.Diagnosis);
            m_optionsGroup.Items.Add(optionItem);
            shell.OptionsPane.Groups.Add(m_optionsGroup);
        }

        /// <summary>
        /// Re-evaluates the menu entry when the shell's interaction lock flips.
        /// </summary>
        private void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LockUserInteraction")
            {
                m_healthActionMenuItem?.ReEvaluateCanExecute();
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            var shell = IoC.Get<IShell>();
            shell.PropertyChanged -= shellOnPropertyChanged;
            shell.OptionsPane.Groups.Remove(m_optionsGroup);
        }
    }
}
