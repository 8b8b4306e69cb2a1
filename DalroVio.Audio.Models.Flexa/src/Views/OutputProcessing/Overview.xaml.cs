/*
 * Lists output processing ways in a grid-aware items control. A way's details button selects the
 * Flexa tab belonging to the parent of the way's speaker, and lighted toggle buttons flip on mouse
 * press instead of on click.
 */
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.Layout;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.Views.OutputProcessing
{
    /// <summary>
    /// Logica di interazione per Overview.xaml
    /// </summary>
    public partial class Overview : GridAwareItemsControl
    {
        #region ctor

        public Overview()
        {
            InitializeComponent();
        }

        #endregion ctor

        #region handlers

        private void WayDetailsButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement el)) return;

            if (!(el.DataContext is WayViewModel wayViewModel)) return;

            // The tab is chosen from the way's speaker's parent, not from the way itself.
            FlexaGraphicsUtilities.SelectFlexaTab(el, wayViewModel.Speaker.Parent);
        }

        /// <summary>
        /// Flips the toggle on the preview press and marks the routed mouse-down handled for any
        /// sender, so it goes no further.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is LightedToggleButton tb)
                tb.IsChecked = !tb.IsChecked;

            e.Handled = true;
        }

        #endregion handlers
    }
}
