// Stand-in for Syncfusion's WPF XAML namespace mapping: lets XAML reach the shared controls of
// Syncfusion.Windows.Shared through the schema URI.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]
[assembly: XmlnsPrefix("http://schemas.syncfusion.com/wpf", "syncfusion")]
