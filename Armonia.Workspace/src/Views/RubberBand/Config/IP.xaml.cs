/*
 * Code-behind for a WPF control whose handlers move focus onto the control itself when it or a
 * popup is clicked, or when the popup unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class IP : UserControl
    {
        public IP()
        {
            InitializeComponent();
        }

        private void IP_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
        }

        private void Popup_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Taking focus here as well leaves it on this control once the popup is gone.
        /// </summary>
        private void Popup_OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.Focus();
        }
    }
}
