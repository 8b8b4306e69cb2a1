/*
 * Code-behind for the speaker notes control that only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SpeakerNotesControl.xaml
    /// </summary>
    public partial class SpeakerNotesControl
    {
        #region Constructors

        public SpeakerNotesControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
