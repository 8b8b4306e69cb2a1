/*
 * Exported code-behind for the property editor marked IDisplayConfiguration<IHaveUri>.
 */
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties
{
    /// <summary>
    /// Interaction logic for HaveUriToolProperties.xaml
    /// </summary>
    [Export]
    public partial class HaveUriToolProperties : UserControl, IDisplayConfiguration<IHaveUri>
    {
        public HaveUriToolProperties()
        {
            InitializeComponent();
        }


        /// <summary>
        /// On every text change, ImageTb is refocused and its caret moved past the last character,
        /// so input continues at the end.
        /// </summary>
        private void ImageTb_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ImageTb.Focus();
            ImageTb.SelectionStart = ImageTb.Text.Length;
        }
    }
}
