/*
 * Code-behind that sends presses on an inner check box to the bound MatrixItem instead of letting
 * the box toggle itself.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Caliburn.Micro;
using DalroVio.Controls;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    /// <summary>
    /// Logica di interazione per Matrix.xaml
    /// </summary>
    public partial class Matrix : UserControl
    {
        public Matrix()
        {
            InitializeComponent();
        }

        private void InnerCheckBox_Advanced_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Handling the preview press blocks the check box's own toggle, and it does so even
            // when the DataContext is not a MatrixItem.
            e.Handled = true;

            if (sender is FrameworkElement circle && circle.DataContext is MatrixItem matrixItem)
            {
                matrixItem.OnBoxAdvancedClick();
            }
        }
    }
}
