/*
 * Code-behind for a view that only loads its XAML layout and adds no behaviour.
 */
using System.Windows;

namespace Armonia.UI.Views.SavingProject
{
    /// <summary>
    /// Interaction logic for UniversoSponsor.xaml
    /// </summary>
    public partial class UniversoSponsor
    {
        #region ========== Constructor ==========

        public UniversoSponsor()
        {
            InitializeComponent();
        }

        #endregion
    }
}
