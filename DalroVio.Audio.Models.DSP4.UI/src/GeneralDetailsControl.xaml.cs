/*
 * Code-behind for a user control whose constructor only loads its XAML layout. It adds no state or
 * behaviour.
 */
using DalroVio.Entities.Components;

using System.Windows;
using System.Windows.Controls;


namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class GeneralDetailsControl : UserControl
    {
        #region Constructors

        public GeneralDetailsControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
