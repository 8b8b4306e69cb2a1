/*
 * Code-behind for the rooms navigator. A single click on a read-only TextBox selects that box's
 * room in the view model, a double click makes the box editable, and losing focus makes it
 * read-only again. Releasing the left button on the reset element clears the selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.ViewModels;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.Views
{
    public partial class RoomsNavigator : UserControl
    {
        public RoomsNavigator()
        {
            InitializeComponent();
        }

        private void ResetSelectedItem_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = DataContext as ViewModels.RoomsNavigator;
            if(viewModel == null)
                return;

            viewModel.SelectItem(null);
        }

        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selection happens only while the box is read-only, so clicks inside a box that is
            // being edited do not change the selected room.
            if (e.ClickCount == 1)
            {
                var viewModel = DataContext as ViewModels.RoomsNavigator;
                if (viewModel == null)
                    return;

                TextBox tb = sender as TextBox;
                if (tb != null && tb.IsReadOnly)
                    viewModel.SelectItem((BaseRoom)tb.DataContext);
            }
            else if (e.ClickCount == 2)
            {
                TextBox tb = sender as TextBox;
                if (tb != null)
                    tb.IsReadOnly = false;
            }
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
                tb.IsReadOnly = true;
        }        
    }
}
