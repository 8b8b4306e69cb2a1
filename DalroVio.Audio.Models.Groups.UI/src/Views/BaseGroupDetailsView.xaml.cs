/*
 * Code-behind for the base group details view; it only loads the XAML-defined content and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.UI.Views
{
    /// <summary>
    /// Interaction logic for BaseGroupDetailsView.xaml
    /// </summary>
    public partial class BaseGroupDetailsView : UserControl
    {
        #region Public Constructors

        public BaseGroupDetailsView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
