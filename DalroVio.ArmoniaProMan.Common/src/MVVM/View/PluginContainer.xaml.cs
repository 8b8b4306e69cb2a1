namespace DalroVio.ArmoniaProMan.Common.MVVM.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Logica di interazione per PluginContainer.xaml
    /// </summary>
    public partial class PluginContainer : UserControl
    {
        /// <summary>
        /// Default CTOR
        /// </summary>
        public PluginContainer()
        {
            // Loads the XAML. The Plugins ItemsControl binds by name to a Plugins property.
            InitializeComponent();

        }
    }
}
