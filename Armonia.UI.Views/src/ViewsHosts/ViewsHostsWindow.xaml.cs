using System.Windows;
using Armonia.UI.ViewModels.Wrappers;

namespace Armonia.UI.Views.ViewsHosts
{
    /// <summary>
    /// The window listing the machines that host the control views (this PC first): each row's actions go to the view
    /// model with the row's views host (none for this PC).
    /// </summary>
    public partial class ViewsHostsWindow
    {
        public ViewsHostsWindow()
        {
            InitializeComponent();
        }

        private ViewModels.ViewsHosts.ViewsHostsWindow Model => DataContext as ViewModels.ViewsHosts.ViewsHostsWindow;

        private static ViewsHostWrapper rowOf(object sender) => (sender as FrameworkElement)?.DataContext as ViewsHostWrapper;

        private void Window_OnLoaded(object sender, RoutedEventArgs e) => Model?.Loaded();

        private void ExcludeLocalHost_OnClick(object sender, RoutedEventArgs e) => Model?.ExcludeViewsHost(null);

        private void Undeploy_OnClick(object sender, RoutedEventArgs e) => Model?.UndeployLocalhost(null);

        private void ConfirmUndeploy_OnClick(object sender, RoutedEventArgs e) => Model?.ConfirmUndeployLocalHost(null);

        private void UndoUndeploy_OnClick(object sender, RoutedEventArgs e) => Model?.UndoUndeployLocalhost(null);

        private void Preferred_OnClick(object sender, RoutedEventArgs e) => Model?.SetPreferred(rowOf(sender));

        private void Excluded_OnClick(object sender, RoutedEventArgs e)
        {
            ViewsHostWrapper row = rowOf(sender);
            if (row?.ViewsHost != null)
                Model?.ExcludeViewsHost(row.ViewsHost);
        }

        private void Locate_OnClick(object sender, RoutedEventArgs e) => Model?.LocateViewsHost(rowOf(sender)?.ViewsHost);
    }
}
