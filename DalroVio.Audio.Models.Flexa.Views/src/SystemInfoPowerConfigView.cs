/*
 * WPF user control code-behind with no logic in this part; its layout and bindings come from the
 * paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SystemInfoPowerConfigView.xaml
    /// </summary>
    public partial class SystemInfoPowerConfigView : UserControl
    {
        public SystemInfoPowerConfigView()
        {
            // Without this call the control stays empty, since its children are declared only in
            // the XAML.
            this.InitializeComponent();
        }
    }
}
