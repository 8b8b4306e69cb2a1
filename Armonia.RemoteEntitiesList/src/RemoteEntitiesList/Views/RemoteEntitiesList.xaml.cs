/*
 * Code-behind for the remote entities list that keeps the sort order of its items view in step
 * with the view model. It subscribes to the view model's PropertyChanged on load and when
 * DataContext changes, and unsubscribes from the old view model and on unload. A ShowMode change
 * re-sorts the items, while a ViewMode or IsAutomaticViewModeEnabled change calls setFilter. Two
 * click handlers pass through to the view model's update methods.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Armonia.RemoteEntitiesList.ViewModels;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using ListBox = System.Windows.Controls.ListBox;

namespace Armonia.RemoteEntitiesList.Views
{
    public partial class RemoteEntitiesList : UserControl
    {
        public RemoteEntitiesList()
        {
            this.InitializeComponent();
            // DataContext may change after loading, so the subscription is moved here as well as
            // in Loaded and Unloaded.
            this.DataContextChanged += this.RemoteEntitiesList_DataContextChanged;
            this.Loaded += this.RemoteEntitiesList_Loaded;
            this.Unloaded += this.RemoteEntitiesList_Unloaded;
        }

        private void RemoteEntitiesList_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching stops the view model's event from holding this view once the view is
            // unloaded.
            getDataContext().PropertyChanged -= DataContext_PropertyChanged;
        }

        private void RemoteEntitiesList_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps one subscription when Loaded follows a
            // DataContextChanged that already attached the handler, or when the control loads
            // again.
            getDataContext().PropertyChanged -= DataContext_PropertyChanged;
            getDataContext().PropertyChanged += DataContext_PropertyChanged;
            this.setSortDescriptors();
            this.setFilter();
        }

        private void RemoteEntitiesList_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The type pattern skips null and other types, so only a previous view model of this
            // type is detached.
            if (e.OldValue is Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList oldViewModel)
                oldViewModel.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList newViewModel))
                return;
            // Remove-then-add gives the same single subscription as in Loaded.
            newViewModel.PropertyChanged -= DataContext_PropertyChanged;
            newViewModel.PropertyChanged += DataContext_PropertyChanged;
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ShowMode affects only the sort, so the method returns without calling setFilter.
            if (e.PropertyName == nameof(Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList.ShowMode))
            {
                this.setSortDescriptors();
                return;
            }

            if (e.PropertyName != nameof(Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList.ViewMode) &&
                e.PropertyName != nameof(Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList.IsAutomaticViewModeEnabled))
                return;
            this.setFilter();
        }

        private void setFilter()
        {
        }

        /// <summary>
        /// Keeps wrappers whose model is not an active speaker, including a null model. Anything
        /// that is not a wrapper, null included, is excluded.
        /// </summary>
        private static bool filterAmplifiers(object item)
        {
            if (item is RemoteEntityWrapper remoteEntity)
                return !(remoteEntity.Model is IActiveSpeakerModel);
            return false;
        }

        /// <summary>
        /// Keeps only wrappers whose model is an active speaker, the complement of filterAmplifiers
        /// among wrappers.
        /// </summary>
        private static bool filterSpeakers(object item)
        {
            if (item is RemoteEntityWrapper remoteEntity)
                return remoteEntity.Model is IActiveSpeakerModel;
            return false;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e) => this.getDataContext().UpdateAllFirmware();

        /// <summary>
        /// A direct cast, so DataContext must be this view model whenever a handler calls it.
        /// </summary>
        private Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList getDataContext() =>
            (Armonia.RemoteEntitiesList.ViewModels.RemoteEntitiesList) this.DataContext;

        private void setSortDescriptors()
        {
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(itemsControlRemoteEntitites.Items);
            // With no view there is nothing to sort, and the method returns.
            if (defaultView == null)
                return;
            // Clearing first lets each mode replace the previous sort rather than add to it. For
            // example, ModelAndSerial sorts by Model.ShortName, then by Serial among equal names.
            defaultView.SortDescriptions.Clear();
            switch (this.getDataContext().ShowMode)
            {
                case ShowMode.Ip:
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("CommunicationAddress",
                        ListSortDirection.Ascending));
                    break;
                case ShowMode.ModelAndIp:
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Model.ShortName",
                        ListSortDirection.Ascending));
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("CommunicationAddress",
                        ListSortDirection.Ascending));
                    break;
                case ShowMode.ModelAndSerial:
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Model.ShortName",
                        ListSortDirection.Ascending));
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Serial",
                        ListSortDirection.Ascending));
                    break;
                case ShowMode.Serial:
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Serial",
                        ListSortDirection.Ascending));
                    break;
                // A value outside the enum matches no case and leaves the view unsorted.
                case ShowMode.Na:
                    defaultView.SortDescriptions.Add(new System.ComponentModel.SortDescription("UniqueId",
                        ListSortDirection.Ascending));
                    break;
            }

            // Refresh re-applies the new sort descriptions to the items.
            defaultView.Refresh();
        }

        private void UnsupportedUpdate_OnClick(object sender, RoutedEventArgs e)
        {
            getDataContext().UpdateUnsupported();
        }
    }
}
