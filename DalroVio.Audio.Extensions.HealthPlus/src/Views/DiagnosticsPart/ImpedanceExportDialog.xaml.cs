/*
 * Code-behind for a dialog window based on InteractionWindow; it loads its XAML markup and defines
 * no behaviour of its own.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart {
    using System.Windows;
    using DalroVio.Controls;

    /// <summary>Interaction logic for ImpedanceExportDialog.xaml.</summary>
    public partial class ImpedanceExportDialog : InteractionWindow {

        #region constructors
        public ImpedanceExportDialog() {
            this.InitializeComponent();

        } //ctor

        #endregion

    } //class
} //ns
