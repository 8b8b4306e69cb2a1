/*
 * Code-behind for a WPF user control; constructing it only loads its XAML markup.
 */
namespace DalroVio.Audio.Common.Views.Alarm
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class Edit : UserControl
    {
        public Edit()
        {
            this.InitializeComponent();
        }
    }
}
