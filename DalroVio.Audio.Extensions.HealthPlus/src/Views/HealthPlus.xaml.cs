using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels;

namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    using HealthPlusViewModel = DalroVio.Audio.Extensions.HealthPlus.ViewModels.HealthPlus;

    /// <summary>
    /// Interaction logic for HealthPlus.xaml
    /// </summary>
    public partial class HealthPlus : UserControl
    {
        #region Costruttori

        /// <summary>
        /// Shell view hosting the health menu; it forwards load and unload to every menu item.
        /// </summary>
        public HealthPlus()
        {
            InitializeComponent();

            Loaded += HealthPlus_Loaded;
            Unloaded += HealthPlus_OnUnloaded;
        }

        #endregion

        #region Metodi privati

        /// <summary>
        /// Metodo scatenato alla chiusura di HealthPlus
        /// </summary>
        /// <param name="sender">Elemento che ha scatenato l'evento.</param>
        /// <param name="e">Dettagli della chiamata.</param>
        private void HealthPlus_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            HealthPlusViewModel context = DataContext as HealthPlusViewModel;
            if (context == null)
            {
                return;
            }

            // Every menu item is notified, not only the one currently shown, so each can stop its
            // own work when the shell leaves the tree.
            context.HealthMenuItems.ForEach(x => { x.OnUnLoadView(); });
        }

        /// <summary>
        /// Metodo scatenato al caricamento di HealthPlus
        /// </summary>
        /// <param name="sender">Elemento che ha scatenato l'evento.</param>
        /// <param name="e">Dettagli della chiamata.</param>
        private void HealthPlus_Loaded(object sender, RoutedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            HealthPlusViewModel context = DataContext as HealthPlusViewModel;
            if (context == null)
            {
                return;
            }

            // Loaded can fire more than once for the same control, so OnLoadView should tolerate
            // repeated calls paired with OnUnLoadView.
            context.HealthMenuItems.ForEach(x => { x.OnLoadView(); });
        }

        /// <summary>
        /// Metodo scatenato alla selezione di una voce del menu.
        /// </summary>
        /// <param name="sender">Elemento che ha scatenato l'evento.</param>
        /// <param name="e">Dettagli della chiamata.</param>
        private void Button_OnMenuSelected(object sender, MouseButtonEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            HealthPlusViewModel context = DataContext as HealthPlusViewModel;
            if (context == null)
            {
                return;
            }

            var currText = sender as Border;
            if (currText == null)
                return;

            // A Border whose DataContext is not a HealthPlusModel passes null to ShowItem.
            context.ShowItem(currText.DataContext as HealthPlusModel);
        }

        #endregion
    }
}
