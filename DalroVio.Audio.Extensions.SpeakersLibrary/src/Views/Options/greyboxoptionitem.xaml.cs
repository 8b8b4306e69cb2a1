/*
 * Code-behind for the grey box options view; its constructor only loads the control's XAML markup.
 */
namespace DalroVio.Audio.Extensions.SpeakersLibrary.Views.Options
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GreyBoxOptionItem.xaml
    /// </summary>
    public partial class GreyBoxOptionItem : UserControl
    {
        #region Constructors and Destructors

        public GreyBoxOptionItem()
        {
            InitializeComponent();
        }

        #endregion
    }
}
