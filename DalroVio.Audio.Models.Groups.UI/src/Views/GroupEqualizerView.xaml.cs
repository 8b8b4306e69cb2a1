/*
 * Code-behind for the group equalizer view; it only loads the XAML-defined content and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.UI.Views
{
    /// <summary>
    /// Interaction logic for GroupEqualizerView.xaml
    /// </summary>
    public partial class GroupEqualizerView : UserControl
    {
        #region Public Constructors

        public GroupEqualizerView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
