/*
 * Code-behind that asks its view model to refresh its list once the view has loaded, skipping any
 * other DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OnBoardFpspkView.xaml
    /// </summary>
    public partial class OnBoardFpspkView : UserControl
    {
        #region Constructors

        public OnBoardFpspkView()
        {
            this.InitializeComponent();

            Loaded += OnBoardFpspkView_Loaded;
        }

        #endregion
        #region Methods

        private void OnBoardFpspkView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to the visual tree, so
            // RefreshList may run on each load.
            if (!(DataContext is OnBoardFpspkViewModel vm))
            {
                return;
            }

            vm.RefreshList();
        }

        #endregion
    }
}
