/*
 * Code-behind for the base group entity view; it only loads the XAML-defined content and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.UI.Views
{
    /// <summary>
    /// Interaction logic for BaseGroupEntityView.xaml
    /// </summary>
    public partial class BaseGroupEntityView : UserControl
    {
        #region Public Constructors

        public BaseGroupEntityView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
