/*
 * Plain WPF user control code-behind; InitializeComponent loads its XAML-defined visuals.
 */
namespace DalroVio.Audio.Common.Views
{
    using System.Windows.Controls;

    public partial class AlarmView : UserControl
    {
        public AlarmView()
        {
            this.InitializeComponent();
        }
    }
}
