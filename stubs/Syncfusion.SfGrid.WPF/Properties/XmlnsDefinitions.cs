// Stand-in for Syncfusion's WPF XAML namespace mapping: lets XAML reach the data grid of Syncfusion.UI.Xaml.Grid
// through the schema URI.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsPrefix("http://schemas.syncfusion.com/wpf", "syncfusion")]
