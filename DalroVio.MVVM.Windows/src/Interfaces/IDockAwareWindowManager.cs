using System.Windows;
using Caliburn.Micro;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// An interface for dock tool windows.
    /// </summary>
    public interface IDockAwareWindowManager : IWindowManager
    {
        #region Dockables

        /// <summary>
        /// Shows a dockable window based on the caller.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="context">The context.</param>
        /// <param name="selectWhenShown">True to set the window to selected after shown, otherwise false.</param>
        /// <param name="dockSideHint">A hint for the docked location.</param>
        void ShowDockedWindow(object viewModel, object? context = null, bool selectWhenShown = true,
            DockSide dockSideHint = DockSide.None);

        /// <summary>
        /// Shows a dockable window as a floating window.
        /// </summary>
        /// <param name="viewModel">The view model. </param>
        /// <param name="context">The context.</param>
        /// <param name="selectWhenShown">True to set the window to selected after shown, otherwise false.</param>
        void ShowFloatingWindow(object viewModel, object? context = null, bool selectWhenShown = true);

        /// <summary>
        /// Shows a dockable window as a tabbed window.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="context">The context.</param>
        /// <param name="selectWhenShown">True to set the window to selected after shown, otherwise false.</param>
        void ShowTabbedWindow(object viewModel, object? context = null, bool selectWhenShown = true);

        /// <summary>
        /// Shows the specified dockable object.
        /// </summary>
        /// <param name="dockable">The dockable object to show.</param>
        /// <param name="context">The context.</param>
        /// <param name="selectWhenShown">True to set the window to selected after shown, otherwise false.</param>
        void ShowDockable(IDockable dockable, object? context = null, bool selectWhenShown = true);

        #endregion
    }
}
