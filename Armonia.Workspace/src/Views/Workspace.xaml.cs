using System.Windows.Controls;
using System.Windows.Input;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// The workspace pane's view: the active mode's rubber band, the amplifier and speaker columns and the
    /// workspace panes.
    /// </summary>
    public partial class Workspace : UserControl
    {
        /// <summary>
        /// Removes the selection of the active mode (the layout ribbon group's remove button raises it on this view).
        /// </summary>
        public static readonly RoutedCommand RemoveSelection = new RoutedCommand(nameof(RemoveSelection), typeof(Workspace));

        public Workspace()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(RemoveSelection,
                (s, e) => (DataContext as ViewModels.Workspace)?.ClearAllSelections(),
                (s, e) => e.CanExecute = (DataContext as ViewModels.Workspace)?.IsSelectedItems == true));
        }
    }
}
