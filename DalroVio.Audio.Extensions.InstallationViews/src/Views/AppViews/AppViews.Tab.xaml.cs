using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.AppViews
{
    /// <summary>
    /// Interaction logic for Tab.xaml
    /// </summary>
    public partial class Tab : UserControl
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public Tab()
        {
            // Builds the app view tab header from its XAML markup.
            InitializeComponent();
        }
    }
}
