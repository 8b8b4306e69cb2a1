using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Ribbon
{
    /// <summary>
    /// Logica di interazione per SwitchShellPaneRibbonItem.xaml
    /// </summary>
    public partial class SwitchShellPaneRibbonItem : Divelements.SandRibbon.Button
    {
        /// <summary>
        /// An empty SandRibbon Button subclass.
        /// </summary>
        public SwitchShellPaneRibbonItem()
        {
            InitializeComponent();
        }
    }
}
