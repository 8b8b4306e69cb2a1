/*
 * Code-behind that makes a preset locking view model load its speaker data whenever the control's
 * DataContext changes.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using ViewModels;

    /// <summary>
    ///     Interaction logic for PresetLockingView.xaml
    /// </summary>
    public partial class PresetLockingView : UserControl
    {
        #region Constructors

        public PresetLockingView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Any context other than a PresetLockingViewModel, including null, makes the conditional
        /// call skip SetSpeakerData.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (this.DataContext as PresetLockingViewModel)?.SetSpeakerData();
        }

        #endregion
    }
}
