/*
 * Code-behind for the project versions view: the delete and rename buttons close whatever Popup
 * contains them, and pressing Enter in a name text box moves focus on and then calls SaveNew on
 * the view model if text was typed.
 */
using System.Windows;
using DalroVio.Controls;
using DalroVio.Windows;
using Popup = System.Windows.Controls.Primitives.Popup;
using XamlAnimatedGif;

namespace Armonia.UI.Views.ProjectVersions
{
    /// <summary>
    /// Interaction logic for ProjectVersionsView.xaml
    /// </summary>
    public partial class ProjectVersionsView
    {
        public ProjectVersionsView()
        {
            InitializeComponent();
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
                return;

            // FindParent walks up from the clicked element; a button that is not inside any Popup
            // finds none, and nothing happens.
            var popup = element.FindParent<Popup>();
            if (popup != null)
                popup.IsOpen = false;
        }

        private void RenameBtnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
                return;

            var popup = element.FindParent<Popup>();
            if (popup != null)
                popup.IsOpen = false;
        }

        private void UIElement_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (sender is System.Windows.Controls.TextBox textBox)
                {
                    // Moving focus first lets a Text binding that updates on lost focus push the
                    // typed name into the view model before SaveNew reads it.
                    textBox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                    if (DataContext is Armonia.UI.ViewModels.ProjectVersions.ProjectVersionsViewModel vm)
                    {
                        if (!string.IsNullOrEmpty(textBox.Text))
                            vm.SaveNew();
                    }
                }
            }
        }
    }
}
