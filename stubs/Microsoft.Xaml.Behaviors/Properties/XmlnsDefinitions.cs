// Stand-in for the behaviours' XAML namespace mapping: lets XAML reach Microsoft.Xaml.Behaviors (Interaction, Behavior)
// through the behaviours' schema URI and through the older interactivity URI that some of the project's markup uses.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "i")]
