using System.Windows.Controls;

namespace Armonia.UI.Views.OfflineObjectsFinder
{
    /// <summary>
    /// Logica di interazione per XOverMatchSelection.xaml
    /// </summary>
    public partial class XOverMatchSelection : UserControl
    {
        /// <summary>
        /// Builds the view from its XAML; the control has no logic beyond that.
        /// </summary>
        public XOverMatchSelection()
        {
            InitializeComponent();
        }
    }
}
