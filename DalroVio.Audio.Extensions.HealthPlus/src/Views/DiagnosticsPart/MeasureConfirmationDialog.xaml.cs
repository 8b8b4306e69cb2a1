/*
 * Code-behind for a confirmation dialog based on InteractionWindow; it only loads its XAML markup
 * and contains no other logic.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart
{
    using System.Windows;
    using DalroVio.Controls;

    /// <summary>Interaction logic for MeasureConfirmationDialog.xaml.</summary>
    public partial class MeasureConfirmationDialog : InteractionWindow {

        #region constructors
        public MeasureConfirmationDialog() {
            this.InitializeComponent();
        } //ctor

        #endregion

    } //class
} //ns
