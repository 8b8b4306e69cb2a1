using Caliburn.Micro;
using DalroVio.UI.WizardShell;

namespace DalroVio.UI.Options
{
    /// <summary>
    /// The options pane of the shell: it conducts the option groups and is shown as a dialog, never
    /// as a step of the wizard.
    /// </summary>
    public interface IOptionsPane : IWizardShellPane
    {
        /// <summary>
        /// Gets the option groups
        /// </summary>
        BindableCollection<IOptionItemGroup> Groups { get; }
    }
}
