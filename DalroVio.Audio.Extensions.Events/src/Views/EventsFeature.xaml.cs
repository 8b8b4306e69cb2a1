/*
 * Hosts three Xceed data grids (listViewRecipients, listEventsNotification, listRegistry) and
 * keeps each grid's column visibility and order in column-setting collections held statically on
 * EventsFeaturePlugin. When the data context becomes a view model, the control fills its own
 * mirror collections with the view model's logged events, recipients and notification settings,
 * subscribes to their changes, and exposes the mirrors through read-only dependency properties.
 * Collection-change handlers replay each change onto the mirrors on the dispatcher thread. Column
 * watchers write Visible and VisiblePosition back into the settings, and routed command handlers
 * create, add, edit and remove recipients and clear the event log.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Extensions.Events.Localization;
using DalroVio.Audio.Extensions.Events.ViewModels;
using DalroVio.Audio.Extensions.Events.Notification;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Decorators;
using DalroVio.Extensions;
using NotificationSetting = DalroVio.Audio.Features.Events.Notification.NotificationSetting;
using DalroVio.Events.Logging;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;
using Xceed.Wpf.DataGrid;
using TextKeys = DalroVio.Audio.Extensions.Events.Localization.TextKeys;

namespace DalroVio.Audio.Extensions.Events.Views
{
    /// <summary>
    /// Interaction logic for EventsFeature.xaml
    /// </summary>
    public partial class EventsFeature : UserControl
    {
        /// <summary>
        /// Read-only registration: XAML can bind to LoggedEvents, but only code holding this key
        /// can set it. The Empty default means bindings see an empty list before any view model
        /// arrives.
        /// </summary>
        private static readonly DependencyPropertyKey LoggedEventsPropertyKey =
            DependencyProperty.RegisterReadOnly("LoggedEvents",
                                                typeof(SimpleReadOnlyObservableCollection<EventLogEntry>),
                                                typeof(EventsFeature),
                                                new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<EventLogEntry>.Empty));
        public static readonly DependencyProperty LoggedEventsProperty =
            LoggedEventsPropertyKey.DependencyProperty;
        /// <summary>
        /// Same read-only pattern for notification settings and recipients, each defaulting to its
        /// Empty collection.
        /// </summary>
        private static readonly DependencyPropertyKey NotificationsPropertyKey = DependencyProperty.RegisterReadOnly("Notifications", typeof(SimpleReadOnlyObservableCollection<NotificationSetting>), typeof(EventsFeature), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<NotificationSetting>.Empty));
        public static readonly DependencyProperty NotificationsProperty = NotificationsPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey RecipientsPropertyKey = DependencyProperty.RegisterReadOnly("Recipients", typeof(SimpleReadOnlyObservableCollection<Recipient>), typeof(EventsFeature), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Recipient>.Empty));
        public static readonly DependencyProperty RecipientsProperty = RecipientsPropertyKey.DependencyProperty;

        /// <summary>
        /// Descriptors created in OnDataContextChanged to get value-change callbacks on each
        /// column's Visible and VisiblePosition; there is one field per grid and property.
        /// </summary>
        private DependencyPropertyDescriptor m_ColumnVisiblePositionPropertyNotification;
        private DependencyPropertyDescriptor m_ColumnVisiblePositionPropertyRecipients;
        private DependencyPropertyDescriptor m_ColumnVisiblePositionPropertyRegistry;
        private DependencyPropertyDescriptor m_ColumnVisiblePropertyNotification;
        private DependencyPropertyDescriptor m_ColumnVisiblePropertyRecipients;
        private DependencyPropertyDescriptor m_ColumnVisiblePropertyRegistry;
        /// <summary>
        /// Mirror collections owned by the control. Each data-context change replaces them with
        /// fresh instances, and afterwards they change only through the initial AddRange and the
        /// collection-changed handlers.
        /// </summary>
        private SimpleObservableCollection<EventLogEntry> m_LoggedEvents;
        private SimpleObservableCollection<NotificationSetting> m_Notifications;
        private SimpleObservableCollection<Recipient> m_Recipients;

        /// <summary>
        /// The private setter is called only from OnDataContextChanged, which publishes the
        /// read-only wrapper of m_LoggedEvents.
        /// </summary>
        public SimpleReadOnlyObservableCollection<EventLogEntry> LoggedEvents
        {
            get { return (SimpleReadOnlyObservableCollection<EventLogEntry>)GetValue(LoggedEventsProperty); }
            private set { SetValue(LoggedEventsPropertyKey, value); }
        }

        public SimpleReadOnlyObservableCollection<Recipient> Recipients
        {
            get { return (SimpleReadOnlyObservableCollection<Recipient>)GetValue(RecipientsProperty); }
            private set { SetValue(RecipientsPropertyKey, value); }
        }

        public SimpleReadOnlyObservableCollection<NotificationSetting> Notifications
        {
            get { return (SimpleReadOnlyObservableCollection<NotificationSetting>)GetValue(NotificationsProperty); }
            private set { SetValue(NotificationsPropertyKey, value); }
        }

        /// <summary>
        /// Runs InitializeComponent first so the three grids and their XAML columns exist before
        /// saved settings are applied to them.
        /// </summary>
        public EventsFeature()
        {
            this.InitializeComponent();
            DataContextChanged += OnDataContextChanged;

            // Applies any saved setting whose Header equals the column's FieldName exactly (plain
            // ==). Columns without a match keep their XAML values.
            foreach (ColumnBase column in this.listViewRecipients.Columns)
            {
                ColumnSettings columnSetting = EventsFeaturePlugin.ColumnSettingsRecipients.FirstOrDefault(x => x.Header == column.FieldName);
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
            }

            foreach (ColumnBase column in this.listEventsNotification.Columns)
            {
                ColumnSettings columnSetting = EventsFeaturePlugin.ColumnSettingsNotification.FirstOrDefault(x => x.Header == column.FieldName);
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
            }

            // Same restore step for the registry grid, using ColumnSettingsRegistry.
            foreach (var column in this.listRegistry.Columns)
            {
                ColumnSettings columnSetting = EventsFeaturePlugin.ColumnSettingsRegistry.FirstOrDefault(x => x.Header == column.FieldName);
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
            }
        }

        /// <summary>
        /// Rebuilds the mirrors whenever the data context changes. Any context that is not a
        /// ViewModels.EventsFeature, including null, leaves all three properties bound to empty
        /// collections.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModels.EventsFeature oldViewModel = e.OldValue as ViewModels.EventsFeature;
            ViewModels.EventsFeature newViewModel = e.NewValue as ViewModels.EventsFeature;

            // Unsubscribing matters because the handlers write to whatever m_* fields currently
            // hold. Without it, later changes in the old view model would land in the new mirrors.
            if (oldViewModel != null)
            {
                oldViewModel.LoggedEvents.CollectionChanged -= OnLoggedEventsCollectionChanged;
                oldViewModel.NotificationManager.Recipients.CollectionChanged -= OnRecipientsCollectionChanged;
                oldViewModel.NotificationManager.NotificationSettings.CollectionChanged -= OnNotificationSettingsCollectionChanged;
            }

            // Fresh mirrors are created before the null check, so a cleared context still drops
            // the previous view model's items.
            m_LoggedEvents = new SimpleObservableCollection<EventLogEntry>();
            m_Recipients = new SimpleObservableCollection<Recipient>();
            m_Notifications = new SimpleObservableCollection<NotificationSetting>();
            if (newViewModel != null)
            {
                // RefreshColumns runs before the Visible watchers are attached. It ensures every
                // column has a settings entry, which those handlers look up and write to directly.
                RefreshColumns();

                // Subscribe, then copy the current items; every later change reaches the mirror
                // through OnLoggedEventsCollectionChanged.
                newViewModel.LoggedEvents.CollectionChanged += OnLoggedEventsCollectionChanged;
                m_LoggedEvents.AddRange(newViewModel.LoggedEvents);

                newViewModel.NotificationManager.Recipients.CollectionChanged += OnRecipientsCollectionChanged;
                m_Recipients.AddRange(newViewModel.NotificationManager.Recipients);

                newViewModel.NotificationManager.NotificationSettings.CollectionChanged += OnNotificationSettingsCollectionChanged;
                m_Notifications.AddRange(newViewModel.NotificationManager.NotificationSettings);

                // FromProperty on the Column type yields a descriptor whose AddValueChanged
                // callback fires with the column as sender whenever that column's Visible value
                // changes.
                m_ColumnVisiblePropertyRecipients = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisibleProperty, typeof(Column));
                foreach (var column in this.listViewRecipients.Columns)
                {
                    m_ColumnVisiblePropertyRecipients.AddValueChanged(column, ColumnVisibleRecipientsChangedHandler);
                }

                m_ColumnVisiblePositionPropertyRecipients = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(Column));
                foreach (var column in this.listViewRecipients.Columns)
                {
                    m_ColumnVisiblePositionPropertyRecipients.AddValueChanged(column, ColumnVisibleRecipientsPositionChangedHandler);
                }

                // Same watcher setup for the notification grid, first for Visible and then for
                // VisiblePosition.
                m_ColumnVisiblePropertyNotification = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisibleProperty, typeof(Column));
                foreach (var column in this.listEventsNotification.Columns)
                {
                    m_ColumnVisiblePropertyNotification.AddValueChanged(column, ColumnVisibleNotificationChangedHandler);
                }

                m_ColumnVisiblePositionPropertyNotification = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(Column));
                foreach (var column in this.listEventsNotification.Columns)
                {
                    m_ColumnVisiblePositionPropertyNotification.AddValueChanged(column, ColumnVisibleNotificationPositionChangedHandler);
                }

                // Same watcher setup for the registry grid.
                m_ColumnVisiblePropertyRegistry = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisibleProperty, typeof(Column));
                foreach (var column in this.listRegistry.Columns)
                {
                    m_ColumnVisiblePropertyRegistry.AddValueChanged(column, ColumnVisibleRegistryChangedHandler);
                }

                m_ColumnVisiblePositionPropertyRegistry = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(Column));
                foreach (var column in this.listRegistry.Columns)
                {
                    m_ColumnVisiblePositionPropertyRegistry.AddValueChanged(column, ColumnVisibleRegistryPositionChangedHandler);
                }
            }

            // Published last, so the dependency properties always point at the mirrors built in
            // this call, whether they are populated or empty.
            LoggedEvents = m_LoggedEvents.AsReadOnlyObservable();
            Recipients = m_Recipients.AsReadOnlyObservable();
            Notifications = m_Notifications.AsReadOnlyObservable();
        }

        /// <summary>
        /// Despite the name, this handler follows VisiblePosition changes; ColumnVisibleChange
        /// stores the new position in the recipients settings.
        /// </summary>
        internal void ColumnVisibleRecipientsPositionChangedHandler(object sender, EventArgs e)
        {
            this.ColumnVisibleChange(sender, EventsFeaturePlugin.ColumnSettingsRecipients);
        }

        internal void ColumnVisibleNotificationPositionChangedHandler(object sender, EventArgs e)
        {
            this.ColumnVisibleChange(sender, EventsFeaturePlugin.ColumnSettingsNotification);
        }

        internal void ColumnVisibleRegistryPositionChangedHandler(object sender, EventArgs e)
        {
            this.ColumnVisibleChange(sender, EventsFeaturePlugin.ColumnSettingsRegistry);
        }

        /// <summary>
        /// Copies the column's Visible into the recipients setting whose Header matches FieldName
        /// exactly. It relies on RefreshColumns having created an entry for every column.
        /// </summary>
        internal void ColumnVisibleRecipientsChangedHandler(object sender, EventArgs e)
        {
            var column = sender as Column;
            if (column != null)
            {
                EventsFeaturePlugin.ColumnSettingsRecipients.FirstOrDefault(x => string.Equals(x.Header, column.FieldName)).Visible = column.Visible;
            }
        }

        /// <summary>
        /// Registry counterpart of ColumnVisibleRecipientsChangedHandler.
        /// </summary>
        internal void ColumnVisibleRegistryChangedHandler(object sender, EventArgs e)
        {
            var column = sender as Column;
            if (column != null)
            {
                EventsFeaturePlugin.ColumnSettingsRegistry.FirstOrDefault(x => string.Equals(x.Header, column.FieldName)).Visible = column.Visible;
            }
        }

        /// <summary>
        /// Notification counterpart of ColumnVisibleRecipientsChangedHandler.
        /// </summary>
        internal void ColumnVisibleNotificationChangedHandler(object sender, EventArgs e)
        {
            var column = sender as Column;
            if (column != null)
            {
                EventsFeaturePlugin.ColumnSettingsNotification.FirstOrDefault(x => string.Equals(x.Header, column.FieldName)).Visible = column.Visible;
            }
        }

        #region Event Handling

        /// <summary>
        /// Replays a view-model change onto m_Notifications. Reset clears the mirror. Any other
        /// action removes OldItems and then adds NewItems, so a Replace becomes remove-then-add,
        /// and a Move removes the item and adds it again.
        /// </summary>
        private void OnNotificationSettingsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (NotificationSetting notify in e.OldItems)
                            m_Notifications.Remove(notify);
                    }
                    if (e.NewItems != null)
                    {
                        foreach (NotificationSetting notify in e.NewItems)
                            m_Notifications.Add(notify);
                    }
                }
                else
                {
                    m_Notifications.Clear();
                }
            };
            // The mirror is bound to a grid, so changes raised on another thread are queued to the
            // dispatcher with BeginInvoke. The lambda captures e and applies it later; changes on
            // the UI thread apply at once.
            if (Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Same replay and dispatcher routing for recipients, targeting m_Recipients.
        /// </summary>
        private void OnRecipientsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (Recipient recipient in e.OldItems)
                            m_Recipients.Remove(recipient);
                    }
                    if (e.NewItems != null)
                    {
                        foreach (Recipient recipient in e.NewItems)
                            m_Recipients.Add(recipient);
                    }
                }
                else
                {
                    m_Recipients.Clear();
                }
            };
            if (Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Same replay and dispatcher routing for logged events, targeting m_LoggedEvents.
        /// </summary>
        private void OnLoggedEventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (EventLogEntry entry in e.OldItems)
                            m_LoggedEvents.Remove(entry);
                    }
                    if (e.NewItems != null)
                    {
                        foreach (EventLogEntry entry in e.NewItems)
                            m_LoggedEvents.Add(entry);
                    }
                }
                else
                {
                    m_LoggedEvents.Clear();
                }
            };
            if (Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }
        #endregion
        #region Command Bindings

        /// <summary>
        /// Creating a recipient needs a view model and the overlay host. Marking the event Handled
        /// stops the query from routing further.
        /// </summary>
        private void commandCreateRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.DataContext is ViewModels.EventsFeature && this.overlayRecipients != null;
            e.Handled = true;
        }

        //Clear events
        private void commandClearEvents_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; the Executed handler itself checks for a view model.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandClearEvents_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModels.EventsFeature viewModel = this.DataContext as ViewModels.EventsFeature;
            if (viewModel != null)
            {
                // Asks for confirmation with a localized message and title, owned by the main
                // window. Only a Yes answer clears the log.
                if (MessageBox.Show(Application.Current.MainWindow, LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ClearEventsMessage), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ClearEventsMessageTitle), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    viewModel.ClearLogRegister();
            }
        }

        private void commandCreateRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shows the create overlay with the OVERLAY_CreateNewRecipient style and gives it a
            // blank Recipient as data context. Nothing is added here; commandAddRecipient_Executed
            // adds a Recipient passed as its command parameter.
            OverlayAdorner overlayAdorner = this.overlayRecipients.Show(this.FindResource("OVERLAY_CreateNewRecipient") as Style);
            overlayAdorner.DataContext = new Recipient();
        }

        private void commandAddRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding needs a view model and a Recipient as the command parameter; the Executed
            // handler checks both again.
            e.CanExecute = this.DataContext is ViewModels.EventsFeature && e.Parameter is Recipient;
            e.Handled = true;
        }

        private void commandAddRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModels.EventsFeature viewModel = this.DataContext as ViewModels.EventsFeature;
            if (viewModel != null)
            {
                Recipient recipient = e.Parameter as Recipient;
                if (recipient != null)
                {
                    // Adds to the view model's collection, not the mirror; the item reaches the
                    // grid through OnRecipientsCollectionChanged.
                    viewModel.NotificationManager.Recipients.Add(recipient);
                }
            }
        }

        private void commandEditRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Editing is enabled only when exactly one recipient is selected.
            e.CanExecute = this.DataContext is ViewModels.EventsFeature && this.listViewRecipients != null && this.listViewRecipients.SelectedItems.Count == 1;
            e.Handled = true;
        }

        private void commandEditRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.listViewRecipients != null && this.listViewRecipients.SelectedItems.Count == 1)
            {
                // The overlay edits the selected instance itself, the same object held in the view
                // model's Recipients, rather than a copy.
                Recipient recipient = (Recipient)this.listViewRecipients.SelectedItems[0];
                OverlayAdorner overlayAdorner = this.overlayRecipients.Show(this.FindResource("OVERLAY_EditRecipient") as Style);
                overlayAdorner.DataContext = recipient;
            }
        }

        private void commandRemoveRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Removal needs a view model and at least one selected row.
            e.CanExecute = this.DataContext is ViewModels.EventsFeature && this.listViewRecipients != null && this.listViewRecipients.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void commandRemoveRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.listViewRecipients != null)
            {
                ViewModels.EventsFeature viewModel = this.DataContext as ViewModels.EventsFeature;
                if (viewModel != null)
                {
                    // Snapshots the selection first. Each Remove updates the mirror bound to the
                    // grid and can change SelectedItems while the loop runs.
                    Recipient[] selection = this.listViewRecipients.SelectedItems.ToArray<Recipient>();
                    foreach (Recipient recipient in selection)
                    {
                        viewModel.NotificationManager.Recipients.Remove(recipient);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Seeds columnSettings from the grid's current columns, copying FieldName, Visible and
        /// VisiblePosition.
        /// </summary>
        private void BuildSettings(SimpleObservableCollection<ColumnSettings> columnSettings, DataGridControl events)
        {
            foreach (var column in events.Columns)
            {
                // Compared after ToLower, so "Name" or "NAME" is skipped too. When RefreshColumns
                // later finds no entry for that column, it adds one.
                if ("name".Equals(column.FieldName.ToLower()))
                    continue;
                var cs = new ColumnSettings
                {
                    Header = column.FieldName,
                    Visible = column.Visible,
                    VisiblePosition = column.VisiblePosition
                };
                columnSettings.Add(cs);
            }
        }

        /// <summary>
        /// Stores only VisiblePosition. It does nothing if the sender is not a Column, the
        /// FieldName or list is null, or no entry matches the header exactly.
        /// </summary>
        internal void ColumnVisibleChange(object sender, SimpleObservableCollection<ColumnSettings> columnSettings)
        {
            var column = sender as Column;
            if (column != null && (column.FieldName != null) && (columnSettings != null))
            {
                var columnSetting = columnSettings.FirstOrDefault(x => string.Equals(x.Header, column.FieldName));
                if (columnSetting != null)
                    columnSetting.VisiblePosition = column.VisiblePosition;
            }
        }

        /// <summary>
        /// Makes sure each grid has settings, applies them to the columns, and clears row selection
        /// in all three grids.
        /// </summary>
        public void RefreshColumns()
        {
            // Seeds only when a list is empty. On a first run, for example, the settings are built
            // from the XAML columns, and the loop below reapplies the same values.
            if (EventsFeaturePlugin.ColumnSettingsRecipients.Count == 0)
            {
                BuildSettings(EventsFeaturePlugin.ColumnSettingsRecipients, this.listViewRecipients);
            }
            if (EventsFeaturePlugin.ColumnSettingsNotification.Count == 0)
            {
                BuildSettings(EventsFeaturePlugin.ColumnSettingsNotification, this.listEventsNotification);
            }
            if (EventsFeaturePlugin.ColumnSettingsRegistry.Count == 0)
            {
                BuildSettings(EventsFeaturePlugin.ColumnSettingsRegistry, this.listRegistry);
            }

            foreach (var column in this.listViewRecipients.Columns)
            {
                // Matches headers case-insensitively in the current culture, unlike the exact
                // matches used by the constructor and the change handlers.
                var columnSetting = EventsFeaturePlugin.ColumnSettingsRecipients.FirstOrDefault(cs => string.Equals(cs.Header, column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
                else
                {
                    // Adds an entry for any column still missing a setting, such as the skipped
                    // "name" column. After this every column has an entry.
                    var cs = new ColumnSettings
                    {
                        Header = column.FieldName,
                        Visible = column.Visible,
                        VisiblePosition = column.VisiblePosition
                    };
                    EventsFeaturePlugin.ColumnSettingsRecipients.Add(cs);
                }
            }
            // SelectedIndex -1 clears the selection, so the edit and remove commands start
            // disabled.
            this.listViewRecipients.SelectedIndex = -1;

            // Same apply-or-add pass for the notification grid and ColumnSettingsNotification.
            foreach (var column in this.listEventsNotification.Columns)
            {
                var columnSetting = EventsFeaturePlugin.ColumnSettingsNotification.FirstOrDefault(cs => string.Equals(cs.Header, column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
                else
                {
                    var cs = new ColumnSettings
                    {
                        Header = column.FieldName,
                        Visible = column.Visible,
                        VisiblePosition = column.VisiblePosition
                    };
                    EventsFeaturePlugin.ColumnSettingsNotification.Add(cs);
                }
            }
            this.listEventsNotification.SelectedIndex = -1;

            // Same apply-or-add pass for the registry grid and ColumnSettingsRegistry, followed by
            // clearing its selection.
            foreach (var column in this.listRegistry.Columns)
            {
                var columnSetting = EventsFeaturePlugin.ColumnSettingsRegistry.FirstOrDefault(cs => string.Equals(cs.Header, column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                if (columnSetting != null)
                {
                    column.Visible = columnSetting.Visible;
                    column.VisiblePosition = columnSetting.VisiblePosition;
                }
                else
                {
                    var cs = new ColumnSettings
                    {
                        Header = column.FieldName,
                        Visible = column.Visible,
                        VisiblePosition = column.VisiblePosition
                    };
                    EventsFeaturePlugin.ColumnSettingsRegistry.Add(cs);
                }
            }
            this.listRegistry.SelectedIndex = -1;
        }
    }
}
