/*
 * Code-behind for a WPF user control whose constructor loads the XAML content, then subscribes to
 * changes of its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Interaction logic for OutputEqualizerGainControl.xaml
    /// </summary>
    public partial class OutputEqualizerGainControl : UserControl
    {
        public OutputEqualizerGainControl()
        {
            // This runs first so that the elements declared in XAML exist before the handler below
            // is attached.
            InitializeComponent();
            this.DataContextChanged += OutputEqualizerGainControl_DataContextChanged;
        }

        private void OutputEqualizerGainControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }

    }
}
