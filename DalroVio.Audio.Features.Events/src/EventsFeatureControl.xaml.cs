/*
 * Mirrors three collections of the EventsFeature set as DataContext (its logged events,
 * notification recipients and notification settings) into local observable copies, which the XAML
 * sees as read-only dependency properties. When DataContext changes, the handlers come off the old
 * feature's collections, fresh copies are filled from the new feature, and handlers go on so later
 * adds, removes and resets are replayed onto the copies on the control's dispatcher thread.
 * Command handlers clear the log after a confirmation box, and create, add, edit or remove
 * recipients through overlayRecipients and listViewRecipients. Adding and removing write to the
 * feature's recipients collection, whose change events then reach the local copy.
 */
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;
using Xceed.Wpf.DataGrid;
using DalroVio.Windows.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Features.Events.Notification;
using DalroVio.Audio.Features.Events.Localization;
using DalroVio.Controls.Decorators;
using DalroVio.Audio.Windows;
using System;

namespace DalroVio.Audio.Features.Events
{
    /// <summary>
    /// Interaction logic for EventsFeatureControl.xaml
    /// </summary>
    public partial class EventsFeatureControl : UserControl
    {
        #region [.dependency properties.]
        #region [.LoggedEvents.]
        /// <summary>
        /// Registered read-only so only this class can set it, through the key. The default is the
        /// shared Empty collection, so bindings see an empty list until a DataContext is set.
        /// </summary>
        private static readonly DependencyPropertyKey LoggedEventsPropertyKey = DependencyProperty.RegisterReadOnly("LoggedEvents", typeof(SimpleReadOnlyObservableCollection<EventLogEntry>), typeof(EventsFeatureControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<EventLogEntry>.Empty));
        public static readonly DependencyProperty LoggedEventsProperty = LoggedEventsPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<EventLogEntry> LoggedEvents
        {
            get { return (SimpleReadOnlyObservableCollection<EventLogEntry>)GetValue(LoggedEventsProperty); }
            // Set only in OnDataContextChanged, after the backing copy has been filled.
            private set { SetValue(LoggedEventsPropertyKey, value); }
        }
        #endregion
        #region [.Recipients.]

        private static readonly DependencyPropertyKey RecipientsPropertyKey = DependencyProperty.RegisterReadOnly("Recipients", typeof(SimpleReadOnlyObservableCollection<Recipient>), typeof(EventsFeatureControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Recipient>.Empty));
        public static readonly DependencyProperty RecipientsProperty = RecipientsPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<Recipient> Recipients
        {
            get { return (SimpleReadOnlyObservableCollection<Recipient>)GetValue(RecipientsProperty); }
            private set { SetValue(RecipientsPropertyKey, value); }
        }
        #endregion
        #region [.Notifications.]

        private static readonly DependencyPropertyKey NotificationsPropertyKey = DependencyProperty.RegisterReadOnly("Notifications", typeof(SimpleReadOnlyObservableCollection<NotificationSetting>), typeof(EventsFeatureControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<NotificationSetting>.Empty));
        public static readonly DependencyProperty NotificationsProperty = NotificationsPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<NotificationSetting> Notifications
        {
            get { return (SimpleReadOnlyObservableCollection<NotificationSetting>)GetValue(NotificationsProperty); }
            private set { SetValue(NotificationsPropertyKey, value); }
        }
        #endregion
        #endregion

        public EventsFeatureControl()
        {
            InitializeComponent();
            // The properties keep their Empty defaults until the first DataContext change builds
            // the copies.
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Mutable backing copies behind the read-only properties. They are replaced on every
        /// DataContext change, and after that only the change handlers modify them.
        /// </summary>
        private SimpleObservableCollection<DalroVio.Events.Logging.EventLogEntry> m_LoggedEvents;
        private SimpleObservableCollection<Recipient> m_Recipients;
        private SimpleObservableCollection<NotificationSetting> m_Notifications;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A value that is not an EventsFeature is treated as null, so nothing is unhooked or
            // hooked for it.
            var eventsFeature = e.OldValue as EventsFeature;
            var newEventsFeature = e.NewValue as EventsFeature;

            //Remove the listeners
            if (eventsFeature != null)
            {
                // Detaching first stops the old feature's later changes from being replayed onto
                // the new copies.
                eventsFeature.LoggedEvents.CollectionChanged -= OnLoggedEventsCollectionChanged;
                eventsFeature.NotificationManager.Recipients.CollectionChanged -= OnRecipientsCollectionChanged;
                eventsFeature.NotificationManager.NotificationSettings.CollectionChanged -= OnNotificationSettingsCollectionChanged;
            }

            // New collections are made even when the new value is not an EventsFeature, so in that
            // case the published properties end up empty.
            m_LoggedEvents = new SimpleObservableCollection<EventLogEntry>();
            m_Recipients = new SimpleObservableCollection<Recipient>();
            m_Notifications = new SimpleObservableCollection<NotificationSetting>();

            //Hook up to the listeners
            if (newEventsFeature != null)
            {
                // For each collection, the change handler is attached first and then the current
                // contents are copied in.
                newEventsFeature.LoggedEvents.CollectionChanged += OnLoggedEventsCollectionChanged;
                m_LoggedEvents.AddRange(newEventsFeature.LoggedEvents);

                newEventsFeature.NotificationManager.Recipients.CollectionChanged += OnRecipientsCollectionChanged;
                m_Recipients.AddRange(newEventsFeature.NotificationManager.Recipients);

                newEventsFeature.NotificationManager.NotificationSettings.CollectionChanged += OnNotificationSettingsCollectionChanged;
                m_Notifications.AddRange(newEventsFeature.NotificationManager.NotificationSettings);
            }

            // Publishing after the copies are filled means bound views get populated lists in a
            // single property change.
            LoggedEvents = m_LoggedEvents.AsReadOnlyObservable();
            Recipients = m_Recipients.AsReadOnlyObservable();
            Notifications = m_Notifications.AsReadOnlyObservable();
        }

        #region [.event handlers.]
        /// <summary>
        /// Replays a change on the feature's settings collection onto m_Notifications by removing
        /// each old item and then appending each new item. Positions are not kept. For example, a
        /// Replace with OldItems [a] and NewItems [b] removes a and adds b at the end, not at
        /// NewStartingIndex. Move is handled the same way.
        /// </summary>
        private void OnNotificationSettingsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                // Reset supplies no item lists, so the copy is simply cleared.
                if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                        foreach (NotificationSetting item in e.OldItems)
                            m_Notifications.Remove(item);
                    if (e.NewItems != null)
                        foreach (NotificationSetting item in e.NewItems)
                            m_Notifications.Add(item);
                }
                else
                {
                    this.m_Notifications.Clear();
                }
            };

            // The feature may raise changes from another thread. In that case the update is queued
            // with BeginInvoke, and this method returns before the copy changes. On the UI thread
            // the update runs at once.
            if (System.Threading.Thread.CurrentThread != this.Dispatcher.Thread)
            {
                this.Dispatcher.BeginInvoke(action);
            }
            else
                action();
        }

        /// <summary>
        /// Same replay as for notification settings, applied to m_Recipients.
        /// </summary>
        private void OnRecipientsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                        foreach (Recipient item in e.OldItems)
                            m_Recipients.Remove(item);
                    if (e.NewItems != null)
                        foreach (Recipient item in e.NewItems)
                            m_Recipients.Add(item);
                }
                else
                {
                    this.m_Recipients.Clear();
                }
            };

            if (System.Threading.Thread.CurrentThread != this.Dispatcher.Thread)
            {
                this.Dispatcher.BeginInvoke(action);
            }
            else
                action();
        }

        /// <summary>
        /// Same replay as for notification settings, applied to m_LoggedEvents.
        /// </summary>
        private void OnLoggedEventsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                        foreach (EventLogEntry item in e.OldItems)
                            m_LoggedEvents.Remove(item);
                    if (e.NewItems != null)
                        foreach (EventLogEntry item in e.NewItems)
                            m_LoggedEvents.Add(item);
                }
                else
                {
                    this.m_LoggedEvents.Clear();
                }
            };

            if (System.Threading.Thread.CurrentThread != this.Dispatcher.Thread)
            {
                this.Dispatcher.BeginInvoke(action);
            }
            else
                action();
        }
        #endregion

        #region [.commands.]
        /// <summary>
        /// Enabled only when the DataContext is an EventsFeature and the overlay element exists.
        /// Handled stops the query from routing further.
        /// </summary>
        private void commandCreateRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is EventsFeature &&
                            overlayRecipients != null;

            e.Handled = true;
        }

        private void commandClearEvents_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //Always possible to remove the events since there may be events to remove
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Asks a Yes/No question, owned by the main window, with text localized for the current
        /// culture. Only Yes calls ClearLogRegister. The local copy changes only through whatever
        /// change events the feature's collection raises.
        /// </summary>
        private void commandClearEvents_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var eventsFeature = this.DataContext as EventsFeature;

            if (eventsFeature != null)
            {
                if (MessageBox.Show(Application.Current.MainWindow, LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ClearEventsMessage, System.Globalization.CultureInfo.CurrentCulture), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ClearEventsMessageTitle, System.Globalization.CultureInfo.CurrentCulture), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    eventsFeature.ClearLogRegister();
                }
            }
        }

        private void commandCreateRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the creation overlay styled by the OVERLAY_CreateNewRecipient resource. The
            // blank Recipient becomes the overlay's DataContext and joins the feature only if the
            // add command later runs with it as its parameter.
            var overlayAdorner = overlayRecipients.Show(this.FindResource("OVERLAY_CreateNewRecipient") as Style, null, null);

            overlayAdorner.DataContext = new Recipient();
        }


        private void commandAddRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command parameter must be a Recipient object, or the command stays disabled.
            e.CanExecute = DataContext is EventsFeature &&
                            e.Parameter is Recipient;

            e.Handled = true;
        }

        /// <summary>
        /// Adds to the feature's collection, not to m_Recipients. The copy picks up the new item
        /// through OnRecipientsCollectionChanged.
        /// </summary>
        private void commandAddRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var eventsFeature = DataContext as EventsFeature;
            if (eventsFeature != null)
            {
                var newRecipient = e.Parameter as Recipient;

                if (newRecipient != null)
                    eventsFeature.NotificationManager.Recipients.Add(newRecipient);
            }
        }
        /// <summary>
        /// Editing needs exactly one selected recipient. For example, with two selected, Count is 2
        /// and the command is disabled.
        /// </summary>
        private void commandEditRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is EventsFeature &&
                            listViewRecipients != null &&
                            listViewRecipients.SelectedItems.Count == 1;

            e.Handled = true;
        }

        private void commandEditRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (listViewRecipients != null && listViewRecipients.SelectedItems.Count == 1)
            {
                // The overlay edits this same instance in place, so no add or remove event is
                // raised for it.
                var element = (Recipient)listViewRecipients.SelectedItems[0];

                var overlayAdorner = overlayRecipients.Show(this.FindResource("OVERLAY_EditRecipient") as Style, null, null);

                overlayAdorner.DataContext = element;
            }
        }

        private void commandRemoveRecipient_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is EventsFeature &&
                            listViewRecipients != null &&
                            listViewRecipients.SelectedItems.Count > 0;

            e.Handled = true;
        }

        private void commandRemoveRecipient_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (listViewRecipients != null)
            {
                var eventsFeature = DataContext as EventsFeature;
                if (eventsFeature != null)
                {
                    // The selection is copied with ToArray before removing, so changes to
                    // SelectedItems caused by the removals cannot disturb the loop.
                    foreach (Recipient item in listViewRecipients.SelectedItems.ToArray<Recipient>())
                        eventsFeature.NotificationManager.Recipients.Remove(item);
                }
            }
        }
        #endregion
    }
}
