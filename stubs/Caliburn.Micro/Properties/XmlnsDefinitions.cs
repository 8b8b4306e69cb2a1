// Stand-in for Caliburn.Micro's XAML namespace mapping: lets XAML reach Caliburn.Micro (Message, View) through its schema URI.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsPrefix("http://www.caliburnproject.org", "cal")]
