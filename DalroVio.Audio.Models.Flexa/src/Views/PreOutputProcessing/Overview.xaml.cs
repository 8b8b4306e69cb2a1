using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.PreOutputProcessing
{
    /// <summary>
    /// Represents the PreOutputEqOverview view.
    /// </summary>
    public partial class Overview : Grid
    {
        /// <summary>
        /// Builds the pre-output overview from its XAML. This type is itself a Grid.
        /// </summary>
        public Overview()
        {
            InitializeComponent();
        }
    }
}
