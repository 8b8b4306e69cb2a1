/*
 * Code-behind that loads the output equalizer gain view and subscribes to DataContextChanged,
 * whose handler has an empty body, so switching data context changes nothing here.
 */
namespace DalroVio.Audio.Models.Adau.UI.Base
{
    using System.Windows;

    public partial class OutputEqualizerGainControl
    {
        /// <inheritdoc />
        public OutputEqualizerGainControl()
        {
            this.InitializeComponent();

            this.DataContextChanged += OutputEqualizerGainControl_DataContextChanged;
        }

        private void OutputEqualizerGainControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
