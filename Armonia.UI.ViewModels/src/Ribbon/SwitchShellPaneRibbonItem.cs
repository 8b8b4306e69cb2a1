/*
 * Offers a ribbon item that lists the shell's panes as a read-only collection and activates the
 * chosen one through the shell.
 */
using Armonia.UI.Shell;
using DalroVio.MVVM.Windows.Collections;
using System;

namespace Armonia.UI.ViewModels.Ribbon
{
    public class SwitchShellPaneRibbonItem : QuickableRibbonItem
    {
        private readonly IShell m_Shell;

        public ReadOnlyBindableCollection<IShellPane> Panes { get; private set; }

        public SwitchShellPaneRibbonItem(IShell shell, Guid? guid = null)
            : base(guid)
        {
            m_Shell = shell;
            Panes = IObservableListExtensions.AsReadOnly(shell.Panes);
        }

        public void ActivatePane(IShellPane pane)
        {
            // Activation goes to the shell held since construction, not to the pane's parent.
            m_Shell.ActivateItem(pane, true);
        }
    }
}
