using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Ribbon
{
    /// <summary>
    /// Logica di interazione per RibbonItemGroup.xaml
    /// </summary>
    public partial class RibbonItemGroup : Divelements.SandRibbon.ButtonGroup
    {
        /// <summary>
        /// Adds nothing to the SandRibbon ButtonGroup beyond its own XAML type.
        /// </summary>
        public RibbonItemGroup()
        {
            InitializeComponent();
        }
    }
}
