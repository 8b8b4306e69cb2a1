/*
 * Code-behind for the basic group details view; it only loads the XAML-defined content and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.UI.Views
{
    /// <summary>
    /// Interaction logic for BasicGroupDetailsView.xaml
    /// </summary>
    public partial class BasicGroupDetailsView : UserControl
    {
        #region Public Constructors

        public BasicGroupDetailsView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
