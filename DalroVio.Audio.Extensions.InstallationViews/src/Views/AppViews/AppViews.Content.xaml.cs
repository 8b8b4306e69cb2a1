using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Views.AppViews
{
    /// <summary>
    /// Interaction logic for Content.xaml
    /// </summary>
    public partial class Content : UserControl
    {
        /// <summary>
        /// Initialize Component
        /// </summary>
        public Content()
        {
            // Builds the app view content area from its XAML markup.
            InitializeComponent();
        }
    }
}
