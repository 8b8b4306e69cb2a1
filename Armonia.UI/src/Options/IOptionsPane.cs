using P = DalroVio;
using PM = DalroVio.MVVM;
using Caliburn.Micro;
using DalroVio.MVVM;
using Armonia.UI.Shell;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Options
{
    /// <summary>
    /// Defines the interface that must implement the options pane UI
    /// </summary>
    public interface IOptionsPane : PM.Windows.Interfaces.IConductor<IOptionItemGroup>, IWindowShellPane,PM.Windows.Interfaces.IHaveActiveItem<IOptionItemGroup>
    {
        /// <summary>
        /// Gets the items group
        /// </summary>
        BindableCollection<IOptionItemGroup> Groups { get; }

        /// <summary>
        /// Shows a specific items group
        /// </summary>
        /// <param name="itemsGroupGuid">The group guid to activate</param>
        void ShowItemsGroup(System.Guid itemsGroupGuid);
    }
}
