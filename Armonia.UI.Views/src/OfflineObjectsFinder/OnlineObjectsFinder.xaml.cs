/*
 * Code-behind for a UserControl whose collection filter shows only the remote entity wrappers that
 * the view model's RemoteEntitiesManager accepts for the current mode.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities;
using Armonia.UI.ViewModels.OfflineObjectsFinder;
using System.Windows.Data;

namespace Armonia.UI.Views.OfflineObjectsFinder
{
    public partial class OnlineObjectsFinder : UserControl
    {
        public OnlineObjectsFinder()
        {
            InitializeComponent();
        }

        private void CollectionRemoteWrappers_OnFilter(object sender, FilterEventArgs e)
        {
            var item = e.Item as RemoteEntityWrapper;
            // Returning early leaves e.Accepted at its default of true, so items of other types,
            // or a missing view model, are not hidden.
            if (item == null) return;
            var viewModel = DataContext as ViewModels.OfflineObjectsFinder.OfflineObjectsFinder;
            if (viewModel == null) return;
            e.Accepted = viewModel.RemoteEntitiesManager.IsValidForCurrentMode(item);
        }
    }
}
