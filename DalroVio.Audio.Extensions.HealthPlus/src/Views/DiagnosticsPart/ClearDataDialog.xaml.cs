/*
 * Code-behind for a dialog window based on InteractionWindow; it only loads its XAML markup and
 * adds no logic.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart {
    using System.Windows;
    using DalroVio.Controls;

    /// <summary>Interaction logic for ClearDataDialog.xaml.</summary>
    public partial class ClearDataDialog : InteractionWindow {

        #region constructors
        public ClearDataDialog() {
            this.InitializeComponent();

        } //ctor

        #endregion

    } //class
} //ns
