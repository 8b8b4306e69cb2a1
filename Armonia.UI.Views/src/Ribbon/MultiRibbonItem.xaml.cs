using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Ribbon
{
    /// <summary>
    /// Logica di interazione per MultiRibbonItem.xaml
    /// </summary>
    public partial class MultiRibbonItem
    {
        /// <summary>
        /// The partial declares no base, so the XAML root sr:Button supplies it.
        /// </summary>
        public MultiRibbonItem()
        {
            InitializeComponent();
        }
    }
}
