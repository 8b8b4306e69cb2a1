/*
 * WPF user control that only loads its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for AlarmOverviewView.xaml
    /// </summary>
    public partial class AlarmOverviewView : UserControl
    {
        public AlarmOverviewView()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
