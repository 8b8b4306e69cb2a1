using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels;

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    using DiagnosticsViewModel = DalroVio.Audio.Extensions.HealthPlus.ViewModels.Diagnostics;

    /// <summary>
    /// Interaction logic for Diagnostics.xaml
    /// </summary>
    public partial class Diagnostics : UserControl
    {
        #region Costruttori

        public Diagnostics()
        {
            InitializeComponent();
        }

        #endregion

        #region Metodi privati

        /// <summary>
        /// Metodo scatenato alla pressione di un tasto all'interno del dettaglio dei diagnostici.
        /// </summary>
        /// <param name="sender">Elemento che ha scatenato l'evento.</param>
        /// <param name="e">Dettagli della chiamata.</param>
        private void Diagnostics_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Verifico se l'utente sta premendo la combinazione ctrl + a
            if (e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Without the expected view model the shortcut is ignored and the key event is
                // left unhandled.
                var diagnosticsViewModel = DataContext as DiagnosticsViewModel;
                if (diagnosticsViewModel == null)
                    return;

                // In base alla visualizzazione in cui mi trovo
                switch (diagnosticsViewModel.Mode)
                {
                    // Visualizzazione singola
                    case DiagnosticsViewMode.Single:
                        // Effettuo la selezione del diagnostico
                        diagnosticsViewModel.SelectAll();
                        break;

                    // Nel confronto
                    case DiagnosticsViewMode.Compare:
                        // Effettuo il confronto
                        diagnosticsViewModel.CompareAll();
                        // Any other mode falls through with no action.
                        break;
                }
            }
        }

        #endregion
    }
}
