using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;

namespace DalroVio.Audio.Extensions.InstallationViews.Controls
{
    /// <summary>
    /// Breadcrumb of the pages tree of a web view: it shows the folders and pages of its navigator,
    /// and the page template selects the clicked item through it.
    /// </summary>
    public class PageBreadcrumbNavigator : ItemsControl
    {
        public static readonly DependencyProperty NavigatorProperty = DependencyProperty.Register(
            nameof(Navigator), typeof(PagesNavigator), typeof(PageBreadcrumbNavigator), new PropertyMetadata(null, onNavigatorChanged));

        public PagesNavigator Navigator
        {
            get => (PagesNavigator)GetValue(NavigatorProperty);
            set => SetValue(NavigatorProperty, value);
        }

        private static void onNavigatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The breadcrumb lists the navigator's top level items.
            ((PageBreadcrumbNavigator)d).ItemsSource = (e.NewValue as PagesNavigator)?.Items;
        }
    }
}
