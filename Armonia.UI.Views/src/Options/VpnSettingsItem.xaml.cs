/*
 * Code-behind for a UserControl whose constructor loads the XAML-defined markup of this settings
 * item.
 */
using System.Windows.Controls;
using Armonia.UI.ViewModels.Options;

namespace Armonia.UI.Views.Options
{
    public partial class VpnSettingsItem : UserControl
    {
        public VpnSettingsItem()
        {
            InitializeComponent();
        }
    }
}
