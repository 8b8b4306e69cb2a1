/*
 * Code-behind for the save-project view: pressing Tab in a text box moves focus on and, if the box
 * holds text, starts the view model's Save.
 */
using Armonia.UI.ViewModels.SavingProject;
using DalroVio.Windows.Extensions;

namespace Armonia.UI.Views.SavingProject
{
    /// <summary>
    /// Interaction logic for SavingProjectView.xaml
    /// </summary>
    public partial class SavingProjectView
    {
        public SavingProjectView()
        {
            InitializeComponent();
        }

        private void UIElement_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                if (sender is System.Windows.Controls.TextBox textBox)
                {
                    textBox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                    // Save runs on a thread-pool task that nothing awaits, so this handler returns
                    // at once and Save runs off the UI thread.
                    if (DataContext is SavingProjectViewModel vmSaving)
                    {
                        //Name was filled
                        if (!string.IsNullOrEmpty(textBox.Text))
                            System.Threading.Tasks.Task.Factory.StartNew(vmSaving.Save);
                    }
                }
            }
        }
    }
}
