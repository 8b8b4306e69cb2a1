/*
 * Code-behind for a WPF status bar subclass whose content is declared in XAML; the base type is
 * fully qualified because the names match.
 */
using System.Windows.Controls.Primitives;

namespace Armonia.UI.Views.StatusBar
{
    public partial class StatusBar : System.Windows.Controls.Primitives.StatusBar
    {
        public StatusBar()
        {
            InitializeComponent();
        }
    }
}
