/*
 * Code-behind for the delay control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for DelayControl.xaml
    /// </summary>
    public partial class DelayControl : UserControl
    {
        public DelayControl()
        {
            InitializeComponent();
        }
    }
}
