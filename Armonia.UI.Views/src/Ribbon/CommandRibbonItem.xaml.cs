using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Ribbon
{
    /// <summary>
    /// Logica di interazione per CommandRibbonItem.xaml
    /// </summary>
    public partial class CommandRibbonItem : Divelements.SandRibbon.Button
    {
        /// <summary>
        /// Adds nothing to the SandRibbon Button beyond its own XAML type.
        /// </summary>
        public CommandRibbonItem()
        {
            InitializeComponent();
        }
    }
}
