// Stand-in for the Xceed DataGrid's XAML namespace mapping: lets XAML reach Xceed.Wpf.DataGrid through its schema URI.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/datagrid", "xcdg")]
