/*
 * A WPF control that shows the live list of activated events from an EventsFeature data context in
 * an Xceed DataGrid. When the data context changes, it unhooks the old feature and copies the new
 * feature's ActiveEvents into a private mirror. It then replays later collection changes on that
 * mirror on the UI thread and publishes a read-only wrapper through Events. Column visibility and
 * order stay in step with the shared EventsFeaturePlugin.ColumnSettingsRealTime list in both
 * directions: stored values are applied to the grid, and user changes are written back by
 * value-changed handlers. The Display* flags filter rows by severity on the grid source's default
 * view, and double-clicking a row opens its entity's details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Armonia.Common;
using Armonia.UI.ViewModels;
using DalroVio.Audio.Extensions.Events.ViewModels;
using DalroVio.Collections.ObjectModel;
using DalroVio.Events;
using DalroVio.Events.Models;
using DalroVio.Extensions;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using Xceed.Wpf.DataGrid;

namespace DalroVio.Audio.Extensions.Events
{
    #region Public Classes

    /// <summary>
    /// Interaction logic for RealTimeEventsControl.xaml
    /// </summary>
    public partial class RealTimeEventsControl : System.Windows.Controls.UserControl
    {
        #region Private Fields

        /// <summary>
        /// Filtering is applied on every items-source change; other filter updates come from the
        /// Display* property callbacks.
        /// </summary>
        private bool m_IsFirstTime = true;

        #endregion

        #region Public Constructors

        public RealTimeEventsControl()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
            xcdgEventsDataGrid.ItemsSourceChangeCompleted += OnItemsSourceChangeCompleted;

            // Registered on the control itself, so double-clicks from any child element, grid rows
            // included, reach the handler.
            this.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(OnListViewItemDoubleClick));

            // Stored settings are matched here by exact, case-sensitive header, while
            // RefreshColumns matches headers ignoring case.
            foreach (var column in xcdgEventsDataGrid.Columns)
            {
                var ss = EventsFeaturePlugin.ColumnSettingsRealTime.FirstOrDefault(x => x.Header == column.FieldName);
                if (ss != null)
                {
                    column.Visible = ss.Visible;
                    column.VisiblePosition = ss.VisiblePosition;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Replaced on every data-context change. Until the first change it holds the shared empty
        /// collection given as the metadata default.
        /// </summary>
        public SimpleReadOnlyObservableCollection<ActivatedEventData> Events
        {
            get => (SimpleReadOnlyObservableCollection<ActivatedEventData>)GetValue(EventsProperty);
            protected set => SetValue(EventsPropertyKey, value);
        }

        public bool DisplayErrors
        {
            get => (bool)GetValue(DisplayErrorsProperty);
            set => SetValue(DisplayErrorsProperty, value);
        }

        public bool DisplayWarnings
        {
            get => (bool)GetValue(DisplayWarningsProperty);
            set => SetValue(DisplayWarningsProperty, value);
        }

        public bool DisplayMessages
        {
            get => (bool)GetValue(DisplayMessagesProperty);
            set => SetValue(DisplayMessagesProperty, value);
        }
        #endregion

        #region Protected Fields

        private static readonly DependencyPropertyKey EventsPropertyKey = DependencyProperty.RegisterReadOnly("Events", typeof(SimpleReadOnlyObservableCollection<ActivatedEventData>), typeof(RealTimeEventsControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<ActivatedEventData>.Empty));
        public static readonly DependencyProperty EventsProperty = EventsPropertyKey.DependencyProperty;

        /// <summary>
        /// All three flags default to true, so every severity is shown until one is cleared. Each
        /// change callback applies the filter again.
        /// </summary>
        public static readonly DependencyProperty DisplayErrorsProperty = DependencyProperty.Register("DisplayErrors", typeof(bool), typeof(RealTimeEventsControl), new FrameworkPropertyMetadata(true, OnDisplayErrorsPropertyChanged));
        public static readonly DependencyProperty DisplayWarningsProperty = DependencyProperty.Register("DisplayWarnings", typeof(bool), typeof(RealTimeEventsControl), new FrameworkPropertyMetadata(true, OnDisplayWarningsPropertyChanged));
        public static readonly DependencyProperty DisplayMessagesProperty = DependencyProperty.Register("DisplayMessages", typeof(bool), typeof(RealTimeEventsControl), new FrameworkPropertyMetadata(true, OnDisplayMessagesPropertyChanged));

        #endregion

        #region Private Fields

        /// <summary>
        /// Local mirror of the feature's ActiveEvents. It is rebuilt on each data-context change
        /// and kept in step by OnActiveEventsCollectionChanged, and Events wraps it read-only.
        /// </summary>
        private SimpleObservableCollection<ActivatedEventData> m_ActiveEvents;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Set when an EventsFeature becomes the data context and used to subscribe to every
        /// column's Visible and VisiblePosition changes. Both are reset to null on each
        /// data-context change.
        /// </summary>
        protected System.ComponentModel.DependencyPropertyDescriptor m_ColumnVisiblePropertyDescriptor;
        protected System.ComponentModel.DependencyPropertyDescriptor m_ColumnVisiblePositionPropertyDescriptor;
        #endregion

        #region Private Methods

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A data context that isn't an EventsFeature is treated like null: the old feature is
            // unhooked and the grid gets an empty collection.
            EventsFeature oldFeatures = e.OldValue as EventsFeature;
            EventsFeature newFeatures = e.NewValue as EventsFeature;

            m_ColumnVisiblePositionPropertyDescriptor = null;
            m_ColumnVisiblePropertyDescriptor = null;

            if (oldFeatures != null)
                oldFeatures.ActiveEvents.CollectionChanged -= OnActiveEventsCollectionChanged;

            m_ActiveEvents = new SimpleObservableCollection<ActivatedEventData>();

            if (newFeatures != null)
            {
                // Stored settings are applied to the columns before this pass adds its
                // value-changed handlers.
                this.RefreshColumns();

                newFeatures.ActiveEvents.CollectionChanged += OnActiveEventsCollectionChanged;
                // Seeds the mirror with the items already present; later changes arrive through
                // the subscription above.
                m_ActiveEvents.AddRange(newFeatures.ActiveEvents);
                m_ColumnVisiblePropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.ColumnBase.VisibleProperty, typeof(Xceed.Wpf.DataGrid.Column));
                foreach (Xceed.Wpf.DataGrid.ColumnBase c in xcdgEventsDataGrid.Columns)
                {
                    m_ColumnVisiblePropertyDescriptor.AddValueChanged(c, ColumnVisibleChangedHandler);
                }
                m_ColumnVisiblePositionPropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.ColumnBase.VisiblePositionProperty, typeof(Xceed.Wpf.DataGrid.Column));
                foreach (Xceed.Wpf.DataGrid.ColumnBase c in xcdgEventsDataGrid.Columns)
                {
                    m_ColumnVisiblePositionPropertyDescriptor.AddValueChanged(c, ColumnVisiblePositionChangedHandler);
                }
            }

            // Runs even when no feature was found, so Events always points at the newest mirror.
            Events = ((IObservableCollection<ActivatedEventData>)m_ActiveEvents).AsReadOnlyObservable();
        }

        /// <summary>
        /// Writes a user's column reordering back into the shared settings entry whose Header
        /// equals the field name exactly. Columns without an entry are ignored.
        /// </summary>
        internal void ColumnVisiblePositionChangedHandler(object sender, EventArgs e)
        {
            var col = sender as Column;
            if (col != null && col.FieldName != null & EventsFeaturePlugin.ColumnSettingsRealTime != null)
            {
                var cs = EventsFeaturePlugin.ColumnSettingsRealTime.FirstOrDefault(x => string.Equals(x.Header, col.FieldName));
                if (cs != null)
                    cs.VisiblePosition = col.VisiblePosition;
            }
        }
        /// <summary>
        /// Does the same write-back as the position handler, for the Visible flag.
        /// </summary>
        internal void ColumnVisibleChangedHandler(object sender, System.EventArgs e)
        {
            var col = sender as Xceed.Wpf.DataGrid.Column;
            if (col != null)
            {
                var cs = EventsFeaturePlugin.ColumnSettingsRealTime.FirstOrDefault(x => string.Equals(x.Header, col.FieldName));
                if (cs != null)
                    cs.Visible = col.Visible;
            }
        }

        /// <summary>
        /// Replays the change on the mirror by removing old items and then appending new items at
        /// the end. A Replace or Move therefore loses its position, and a Reset only clears the
        /// mirror without reading the source again.
        /// </summary>
        private void OnActiveEventsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action work = () =>
            {
                if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                        foreach (ActivatedEventData item in e.OldItems)
                            m_ActiveEvents.Remove(item);
                    if (e.NewItems != null)
                        foreach (ActivatedEventData item in e.NewItems)
                            m_ActiveEvents.Add(item);
                }
                else
                    m_ActiveEvents.Clear();
            };

            // Changes raised off the UI thread are queued to the dispatcher and applied later;
            // changes raised on the UI thread apply at once.
            if (Dispatcher != null && System.Threading.Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(work);
            else
                work();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handled at the control level for any double-click; it acts only when the click lands
        /// inside a grid row whose sentry target is an entity.
        /// </summary>
        private static void OnListViewItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = DalroVio.Windows.VisualTreeHelper.FindParent<Xceed.Wpf.DataGrid.DataRow>((DependencyObject)e.OriginalSource, null, -1);
            if (item != null)
            {
                var data = item.DataContext as ActivatedEventData;
                if (data != null && data.Token.Sentry.Target is DalroVio.Entities.IEntity)
                {
                    // Shows details for the entity behind the row with the main window as owner,
                    // then marks the click handled so it stops bubbling.
                    Armonia.Common.UICommands.ShowEntityDetails.Execute(data.Token.Sentry.Target, Application.Current.MainWindow);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A new items source gets its own default view with no filter, so the severity filter has
        /// to be applied again.
        /// </summary>
        private void OnItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            UpdateFilter();
            if (m_IsFirstTime)
            {
                m_IsFirstTime = false;
            }
        }

        /// <summary>
        /// Seeds the shared settings from the grid's current columns, skipping a column whose field
        /// name is "name" in any case.
        /// </summary>
        void BuildSettings()
        {
            foreach (Xceed.Wpf.DataGrid.ColumnBase column in xcdgEventsDataGrid.Columns)
            {
                if ("name".Equals(column.FieldName.ToLower()))
                    continue;
                ColumnSettings cs = new ColumnSettings
                {
                    Header = column.FieldName,
                    Visible = column.Visible,
                    VisiblePosition = column.VisiblePosition,
                };

                EventsFeaturePlugin.ColumnSettingsRealTime.Add(cs);
            }
        }

        /// <summary>
        /// The casts assume every row is an ActivatedEventData.
        /// </summary>
        private static bool IsError(object data) { return ((ActivatedEventData)data).Evaluation.Severity == Severity.Error; }
        private static bool IsMessage(object data) { return ((ActivatedEventData)data).Evaluation.Severity == Severity.Information; }
        private static bool IsWarning(object data) { return ((ActivatedEventData)data).Evaluation.Severity == Severity.Warning; }

        private static void OnDisplayErrorsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RealTimeEventsControl control = (RealTimeEventsControl)obj;

            control.UpdateFilter();
        }

        private static void OnDisplayMessagesPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RealTimeEventsControl control = (RealTimeEventsControl)obj;

            control.UpdateFilter();
        }

        private static void OnDisplayWarningsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RealTimeEventsControl control = (RealTimeEventsControl)obj;

            control.UpdateFilter();
        }

        /// <summary>
        /// Builds an OR of the enabled severity tests and installs it on the default view of the
        /// grid's items source; with no source there is no view and nothing happens. Example: with
        /// errors and messages on and warnings off, only Warning rows are hidden. A row whose
        /// severity is none of the three never passes.
        /// </summary>
        private void UpdateFilter()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(xcdgEventsDataGrid.ItemsSource);

            if (view != null)
            {
                List<Predicate<object>> predicates = new List<Predicate<object>>();

                if (DisplayErrors)
                    predicates.Add(new Predicate<object>(IsError));
                if (DisplayWarnings)
                    predicates.Add(new Predicate<object>(IsWarning));
                if (DisplayMessages)
                    predicates.Add(new Predicate<object>(IsMessage));

                // With every flag off, all rows are hidden.
                if (predicates.Count == 0)
                    view.Filter = o => false;
                else
                    view.Filter = o =>
                    {
                        // The lambda captures the list, which is rebuilt on each call, so flag
                        // changes take effect only through another UpdateFilter call.
                        foreach (Predicate<object> p in predicates)
                            if (p(o))
                                return true;

                        return false;
                    };
            }
        }

        /// <summary>
        /// With no stored settings, it seeds them from the grid and returns without applying
        /// anything. Otherwise it applies each matching setting, ignoring case, and adds an entry
        /// for any column not yet stored. Both paths clear the selection.
        /// </summary>
        public void RefreshColumns()
        {
            if (EventsFeaturePlugin.ColumnSettingsRealTime.Count == 0)
            {
                BuildSettings();
                xcdgEventsDataGrid.SelectedIndex = -1;
                return;
            }

            foreach (Xceed.Wpf.DataGrid.ColumnBase column in xcdgEventsDataGrid.Columns)
            {
                var tempColumn = EventsFeaturePlugin.ColumnSettingsRealTime.FirstOrDefault(cs => string.Equals(cs.Header, column.FieldName, StringComparison.CurrentCultureIgnoreCase));

                if (tempColumn != null)
                {
                    column.Visible = tempColumn.Visible;
                    column.VisiblePosition = tempColumn.VisiblePosition;
                }
                else
                {
                    // Unlike BuildSettings, this path also stores a column named "name".
                    ColumnSettings cs = new ColumnSettings
                    {
                        Header = column.FieldName,
                        Visible = column.Visible,
                        VisiblePosition = column.VisiblePosition,
                    };

                    EventsFeaturePlugin.ColumnSettingsRealTime.Add(cs);
                }
            }

            xcdgEventsDataGrid.SelectedIndex = -1;
        }

        #endregion
    }

    #endregion
}
