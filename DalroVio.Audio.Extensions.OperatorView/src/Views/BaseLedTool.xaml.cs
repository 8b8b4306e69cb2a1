/*
 * Code-behind for a grid-based LED tool view, exported through MEF with a new instance per import.
 * On load it gives the enclosing designer box the grid's own size, and a double left click asks
 * the view model to show item details.
 */
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Controls.Designer;
using DalroVio.Windows;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Extensions.OperatorView.Views
{
    /// <summary>
    /// Logica di interazione per BaseLedTool.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class BaseLedTool : Grid
    {
        public BaseLedTool()
        {
            InitializeComponent();
        }
        private void MainGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            var designer = VisualTreeHelper.FindParent<DesignerBoxItem>(sender as DependencyObject);

            // Only a designer box whose Height and Width are both still NaN, meaning unset, is
            // resized. double.NaN.Equals is used because NaN == NaN is false, while Equals treats
            // two NaNs as equal.
            if (designer == null
                || !double.NaN.Equals(designer.Height) || !double.NaN.Equals(designer.Width))
                return;

            designer.Height = MainGrid.Height;
            designer.Width = MainGrid.Width;
        }

        private void MainGrid_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount != 2)
            {
                return;
            }

            // The DataContext is matched against the view-model class of the same name in the
            // ViewModels namespace, so any other context type ignores the double click.
            var activeItem = DataContext as ViewModels.BaseLedTool;
            if (activeItem != null)
            {
                activeItem.ShowItemDetails();
            }
        }
    }
}
