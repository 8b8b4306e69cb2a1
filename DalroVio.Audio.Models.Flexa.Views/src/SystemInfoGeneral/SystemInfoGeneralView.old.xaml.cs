/*
 * Code-behind for the WPF user control Old, which does nothing beyond loading its paired XAML
 * markup.
 */
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views.SystemInfoGeneral
{
    /// <summary>
    /// Interaction logic for SystemInfoGeneralView.old.xaml
    /// </summary>
    public partial class Old : UserControl
    {
        public Old()
        {
            // Builds the XAML-declared content of this control.
            this.InitializeComponent();
        }
    }
}
