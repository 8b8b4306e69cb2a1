/*
 * Mirrors the remoteable entities of a SystemListFeature, taken from the DataContext, into two
 * local collections that the Xceed data grid binds to, and keeps them in step as entities and
 * their channels are added or removed. When the DataContext changes, the control unsubscribes from
 * the old feature, clears both lists, then copies and subscribes to the new one. Handlers for
 * feature events marshal their work onto the control's Dispatcher thread. Column visibility and
 * order are read from and written back to the static SystemListFeaturePlugin.ColumnSettings list,
 * and the persisted RowSize picks one of three row and meter height presets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Threading;

using Armonia.Common;
using Helper = Armonia.Common.Localization.Helper;

using Xceed.Wpf.DataGrid;

using DalroVio.Extensions;
using DalroVio.Windows;
using DalroVio.XceedEx;
using DalroVio.Windows.Globalization;
using DalroVio.Audio.Common.Comparers;
using TextKeys = DalroVio.Audio.Features.SystemList.Localization.TextKeys;


namespace DalroVio.Audio.Features.SystemList
{
    /// <summary>
    /// Interaction logic for SystemListFeatureControl.xaml
    /// </summary>
    public partial class SystemListFeatureControl : UserControl
    {
        #region -  RemoteableEntities -

        /// <summary>
        /// Read-only registration: the setter needs the key, so only this class can replace the
        /// list, and the constructor does so once.
        /// </summary>
        private static readonly DependencyPropertyKey RemoteableEntitiesPropertyKey =
            DependencyProperty.RegisterReadOnly("RemoteableEntities", typeof(BindingList<RemoteableEntityWrapper>), typeof(SystemListFeatureControl), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty RemoteableEntitiesProperty = RemoteableEntitiesPropertyKey.DependencyProperty;

        /// <summary>
        /// Holds the same wrapper objects as the feature's own list, added in OnDataContextChanged
        /// and kept in step by OnRemoteableEntitiesCollectionChanged; refreshOnOffColumn reads
        /// CanOnOff from these entries.
        /// </summary>
        public BindingList<RemoteableEntityWrapper> RemoteableEntities
        {
            get { return (BindingList<RemoteableEntityWrapper>)GetValue(RemoteableEntitiesProperty); }
            private set { SetValue(RemoteableEntitiesPropertyKey, value); }
        }

        #endregion
        #region -  EntitiesChannels -

        /// <summary>
        /// Each element pairs one entity wrapper with a ChannelsList built over that entity's
        /// Channels; the bulk mute and power handlers act only on grid items of this type.
        /// </summary>
        public static readonly DependencyProperty EntitiesChannelsProperty =
            DependencyProperty.Register("EntitiesChannels", typeof(ObservableCollection<RemoteableEntityAndChannelsWrapper>), typeof(SystemListFeatureControl), new FrameworkPropertyMetadata(null));

        public ObservableCollection<RemoteableEntityAndChannelsWrapper> EntitiesChannels
        {
            get { return (ObservableCollection<RemoteableEntityAndChannelsWrapper>)GetValue(EntitiesChannelsProperty); }
            private set { SetValue(EntitiesChannelsProperty, value); }
        }

        #endregion
        #region -  RowsHeight -

        /// <summary>
        /// The metadata default of 40 comes from ROW_HEIGHT_DEFAULT, but the constructor's
        /// setRowHeight call replaces it with the preset for the saved RowSize.
        /// </summary>
        public static readonly DependencyProperty RowsHeightProperty =
            DependencyProperty.Register("RowsHeight", typeof(double), typeof(SystemListFeatureControl), new FrameworkPropertyMetadata(ROW_HEIGHT_DEFAULT));

        public double RowsHeight
        {
            get { return (double)GetValue(RowsHeightProperty); }
            set { SetValue(RowsHeightProperty, value); }
        }

        #endregion
        #region -  MetersHeight -

        public static readonly DependencyProperty MetersHeightProperty =
            DependencyProperty.Register("MetersHeight", typeof(double), typeof(SystemListFeatureControl), new FrameworkPropertyMetadata(METERS_HEIGHT_DEFAULT));

        public double MetersHeight
        {
            get { return (double)GetValue(MetersHeightProperty); }
            set { SetValue(MetersHeightProperty, value); }
        }

        #endregion
        #region -  GrMetersHeight -

        public static readonly DependencyProperty GrMetersHeightProperty =
            DependencyProperty.Register("GrMetersHeight", typeof(double), typeof(SystemListFeatureControl), new FrameworkPropertyMetadata(GR_METERS_HEIGHT_DEFAULT));

        public double GrMetersHeight
        {
            get { return (double)GetValue(GrMetersHeightProperty); }
            set { SetValue(GrMetersHeightProperty, value); }
        }

        #endregion

        /// <summary>
        /// Row, meter and gain-reduction meter heights come in matched small, medium and large
        /// triples; setRowHeight always assigns all three from the same size.
        /// </summary>
        private const double ROW_HEIGHT_SMALL = 30;
        private const double ROW_HEIGHT_MEDIUM = 40;
        private const double ROW_HEIGHT_LARGE = 55;
        private const double ROW_HEIGHT_DEFAULT = ROW_HEIGHT_MEDIUM;

        /// <summary>
        /// The small preset gives the meters a height of zero.
        /// </summary>
        private const double METERS_HEIGHT_SMALL = 0;
        private const double METERS_HEIGHT_MEDIUM = 20;
        private const double METERS_HEIGHT_LARGE = 35;
        private const double METERS_HEIGHT_DEFAULT = METERS_HEIGHT_MEDIUM;

        private const double GR_METERS_HEIGHT_SMALL = 16;
        private const double GR_METERS_HEIGHT_MEDIUM = 36;
        private const double GR_METERS_HEIGHT_LARGE = 51;
        private const double GR_METERS_HEIGHT_DEFAULT = GR_METERS_HEIGHT_MEDIUM;

        /// <summary>
        /// Keyed by the field name of each column whose AutoFilterControlStyle is the
        /// textFilterControlStyle resource; every such entry is reset to an empty string when a
        /// feature is attached.
        /// </summary>
        private readonly Dictionary<string, string> m_FilterStrings;
        /// <summary>
        /// Used to listen for Visible and VisiblePosition changes on every grid column so that user
        /// changes are written back to the plugin's column settings; set to null when a feature is
        /// detached.
        /// </summary>
        protected DependencyPropertyDescriptor m_ColumnVisiblePropertyDescriptor;
        protected DependencyPropertyDescriptor m_ColumnVisiblePositionPropertyDescriptor;
        private ICollectionView m_view;

        /// <summary>
        /// InitializeComponent must run first so that xcdgSystemList exists before any DataContext
        /// arrives and the handler touches its columns.
        /// </summary>
        public SystemListFeatureControl()
        {
            this.InitializeComponent();

            m_FilterStrings = new Dictionary<string, string>();

            // The feature usually arrives later through DataContext, and all wiring to it happens
            // in this handler.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);

            // Both lists are created once here and afterwards only cleared and refilled, so
            // bindings to them stay attached to the same instances.
            RemoteableEntities = new BindingList<RemoteableEntityWrapper>();
            EntitiesChannels = new ObservableCollection<RemoteableEntityAndChannelsWrapper>();

            this.setRowHeight();
        }

        /// <summary>
        /// A DataContext that is not a SystemListFeature is handled like null: the lists are
        /// cleared and nothing is attached. Detaching happens before clearing, and clearing before
        /// attaching, so neither list holds entities from two features at once.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SystemListFeature feature = e.NewValue as SystemListFeature;
            SystemListFeature oldFeat = e.OldValue as SystemListFeature;

            // Handlers are removed with new delegate instances; this works because delegates
            // compare equal when target and method match.
            if (oldFeat != null)
            {
                oldFeat.PropertyChanged -= new PropertyChangedEventHandler(feature_PropertyChanged);
                m_ColumnVisiblePropertyDescriptor = null;
                m_ColumnVisiblePositionPropertyDescriptor = null;
                oldFeat.RemoteableEntities.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnRemoteableEntitiesCollectionChanged);
                foreach (var remtEntity in oldFeat.RemoteableEntities)
                {
                    remtEntity.Channels.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChannelsCollectionChanged);
                    remtEntity.Entity.RemoteableName.PropertyChanged -= new PropertyChangedEventHandler(OnRemoteableNamePropertyChanged);
                    remtEntity.PropertyChanged -= new PropertyChangedEventHandler(OnWrapperPropertyChanged);
                }
            }

            // Runs whether or not a new feature follows, so the grid never keeps entities from a
            // detached feature.
            RemoteableEntities.Clear();
            EntitiesChannels.Clear();

            if (feature != null)
            {
                feature.PropertyChanged += new PropertyChangedEventHandler(feature_PropertyChanged);

                // Saved settings are applied to the columns here, before this method adds its own
                // change handlers below.
                this.RefreshColumns();

                ColumnCollection dataGridColumns = xcdgSystemList.Columns;
                // The style is compared by reference with the control's textFilterControlStyle
                // resource, so only columns using that exact resource get a filter entry.
                foreach (ColumnBase dataGridColumn in dataGridColumns.Where((ColumnBase property) =>
                {
                    return property.AutoFilterControlStyle != null && property.AutoFilterControlStyle == this.Resources["textFilterControlStyle"];
                }))
                {
                    m_FilterStrings[dataGridColumn.FieldName] = string.Empty;
                }

                // The descriptor for Column.Visible lets a handler be added to each existing
                // column instance without subclassing.
                m_ColumnVisiblePropertyDescriptor = DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.ColumnBase.VisibleProperty, typeof(Xceed.Wpf.DataGrid.Column));
                foreach (ColumnBase columnBase in this.xcdgSystemList.Columns)
                {
                    m_ColumnVisiblePropertyDescriptor.AddValueChanged(columnBase, new EventHandler(ColumnVisibleChangedHandler));
                }

                m_ColumnVisiblePositionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(Xceed.Wpf.DataGrid.ColumnBase.VisiblePositionProperty, typeof(Xceed.Wpf.DataGrid.Column));
                foreach (ColumnBase columnBase in this.xcdgSystemList.Columns)
                {
                    m_ColumnVisiblePositionPropertyDescriptor.AddValueChanged(columnBase, new EventHandler(ColumnVisiblePositionChangedHandler));
                }

                //remtEntities
                foreach (var remtEntity in feature.RemoteableEntities)
                {
                    this.RemoteableEntities.Add(remtEntity);

                    var remtEntityChannelsWrapper = new RemoteableEntityAndChannelsWrapper(remtEntity, new ChannelsList(remtEntity.Channels));
                    this.EntitiesChannels.Add(remtEntityChannelsWrapper);

                    remtEntity.Entity.RemoteableName.PropertyChanged += new PropertyChangedEventHandler(OnRemoteableNamePropertyChanged);
                    remtEntity.Channels.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChannelsCollectionChanged);

                    remtEntity.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnWrapperPropertyChanged);
                }

                // The on/off column is computed once after all entities are loaded, and the
                // collection subscription comes last so that later additions and removals flow
                // through OnRemoteableEntitiesCollectionChanged.
                this.refreshOnOffColumn();

                feature.RemoteableEntities.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnRemoteableEntitiesCollectionChanged);
            }
        }

        /// <summary>
        /// The event may come from any thread; the work runs inline on the UI thread, otherwise
        /// through a synchronous Dispatcher.Invoke, which blocks the caller until the column has
        /// been updated.
        /// </summary>
        void OnWrapperPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CanOnOff"))
            {
                Action InvokeMethod = new Action(() => { refreshOnOffColumn(); });
                if (this.Dispatcher.Thread == Thread.CurrentThread)
                    InvokeMethod();
                else
                    this.Dispatcher.Invoke(InvokeMethod);
            }
        }

        /// <summary>
        /// Only EditableState changes matter; refreshing the DataGridCollectionView makes it
        /// re-evaluate sorting and filtering for the changed name. The Action is bound to whichever
        /// view instance is the ItemsSource when the event arrives.
        /// </summary>
        void OnRemoteableNamePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                if (xcdgSystemList.ItemsSource is DataGridCollectionView)
                {
                    Action InvokeMethod = new Action(((DataGridCollectionView)xcdgSystemList.ItemsSource).Refresh);
                    if (this.Dispatcher.Thread == Thread.CurrentThread)
                        InvokeMethod();
                    else
                        this.Dispatcher.Invoke(InvokeMethod);
                }
            }
        }

        /// <summary>
        /// The sender is one entity's Channels collection. Removed channels are taken out of every
        /// ChannelsList that contains them, while added channels go only into the pair whose
        /// EntityWrapper is the channel's Parent, compared by reference. For example, a channel
        /// added under entity A is inserted into A's list at the position ChannelComparer.Default
        /// gives it. A Reset event carries null OldItems and NewItems, so it changes nothing here,
        /// and items that are not AudioChannelWrapper are skipped by OfType.
        /// </summary>
        void OnChannelsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action InvokeMethod = new Action(() =>
            {
                if (e.OldItems != null)
                {
                    foreach (var oldChannel in e.OldItems.OfType<AudioChannelWrapper>())
                    {
                        // Iterates a snapshot array of the pairs rather than the live collection.
                        foreach (var remtEntity in EntitiesChannels.ToArray())
                        {
                            if (remtEntity.ChannelsWrapper.Contains(oldChannel))
                                remtEntity.ChannelsWrapper.Remove(oldChannel);
                        }
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var newChannel in e.NewItems.OfType<AudioChannelWrapper>())
                    {
                        foreach (var remtEntity in EntitiesChannels.ToArray())
                        {
                            if (remtEntity.EntityWrapper == newChannel.Parent)
                                remtEntity.ChannelsWrapper.AddSorted(newChannel, ChannelComparer.Default);
                        }
                    }
                }
            });

            if (this.Dispatcher.Thread == Thread.CurrentThread)
                InvokeMethod();
            else
                this.Dispatcher.Invoke(InvokeMethod);
        }

        /// <summary>
        /// The three steps run in order: flat list, then paired list with its subscriptions, then
        /// the on/off column, which must come last because it reads the already updated
        /// RemoteableEntities. Off the UI thread, each step is a separate synchronous Invoke. A
        /// Replace event removes the old wrapper and adds the new one; a Move carries the item in
        /// both lists, so it is removed and appended at the end.
        /// </summary>
        void OnRemoteableEntitiesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action removeOrAddEntityAction = new Action(() =>
            {
                if (e.OldItems != null)
                {
                    // BindingList.Remove removes the first matching occurrence and does nothing if
                    // the wrapper is not present.
                    foreach (var oldItem in e.OldItems.OfType<RemoteableEntityWrapper>())
                    {
                        this.RemoteableEntities.Remove(oldItem);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems.OfType<RemoteableEntityWrapper>())
                    {
                        this.RemoteableEntities.Add(newItem);
                    }
                }
            });

            Action removeOrAddEntityAndChannelsAction = new Action(() =>
            {
                if (e.OldItems != null)
                {
                    foreach (var oldItem in e.OldItems.OfType<RemoteableEntityWrapper>())
                    {
                        oldItem.Channels.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChannelsCollectionChanged);
                        // A snapshot is required because EntitiesChannels.Remove inside the loop
                        // would otherwise modify the collection being enumerated and throw
                        // InvalidOperationException.
                        foreach (var remtEntity in EntitiesChannels.ToArray())
                        {
                            // The match is by reference; dropping the subscriptions stops a
                            // removed entity from calling back into this control.
                            if (remtEntity.EntityWrapper == oldItem)
                            {
                                oldItem.Channels.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChannelsCollectionChanged);
                                oldItem.Entity.RemoteableName.PropertyChanged -= new PropertyChangedEventHandler(OnRemoteableNamePropertyChanged);
                                oldItem.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnWrapperPropertyChanged);
                                this.EntitiesChannels.Remove(remtEntity);
                            }
                        }
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems.OfType<RemoteableEntityWrapper>())
                    {
                        // New entities get the same pairing and the same three subscriptions as in
                        // OnDataContextChanged.
                        var wrapper = new RemoteableEntityAndChannelsWrapper(newItem, new ChannelsList(newItem.Channels));
                        this.EntitiesChannels.Add(wrapper);

                        newItem.Channels.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChannelsCollectionChanged);
                        newItem.Entity.RemoteableName.PropertyChanged += new PropertyChangedEventHandler(OnRemoteableNamePropertyChanged);

                        newItem.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnWrapperPropertyChanged);
                    }
                }
            });

            Action refreshOnOff = new Action(() =>
            {
                refreshOnOffColumn();
            });

            if (this.Dispatcher.Thread == Thread.CurrentThread)
            {
                removeOrAddEntityAction();
                removeOrAddEntityAndChannelsAction();
                refreshOnOff();
            }
            else
            {
                this.Dispatcher.Invoke(removeOrAddEntityAction);
                this.Dispatcher.Invoke(removeOrAddEntityAndChannelsAction);
                this.Dispatcher.Invoke(refreshOnOff);
            }
        }

        /// <summary>
        /// Only a change to the feature's Settings property reapplies the saved column layout;
        /// other property changes are ignored.
        /// </summary>
        private void feature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Settings"))
            {
                RefreshColumns();
            }
        }

        /// <summary>
        /// Writes a column's new VisiblePosition into Second of the first setting whose Header
        /// exactly matches the column's FieldName, with a case-sensitive comparison. Columns with
        /// no setting, such as the name column left out by BuildSettings, are ignored.
        /// </summary>
        internal void ColumnVisiblePositionChangedHandler(object sender, EventArgs e)
        {
            var column = sender as Xceed.Wpf.DataGrid.Column;
            if (column != null)
            {
                var colSetting = SystemListFeaturePlugin.ColumnSettings
                    .Where(x => String.Equals(x.Header, column.FieldName))
                    .FirstOrDefault();
                if (colSetting != null)
                    colSetting.Settings.Second = column.VisiblePosition;
            }
        }

        /// <summary>
        /// Same lookup as the position handler, but it stores the column's Visible flag in First.
        /// </summary>
        internal void ColumnVisibleChangedHandler(object sender, EventArgs e)
        {
            var column = sender as Xceed.Wpf.DataGrid.Column;
            if (column != null)
            {
                var colSetting = SystemListFeaturePlugin.ColumnSettings
                    .Where(x => String.Equals(x.Header, column.FieldName))
                    .FirstOrDefault();
                if (colSetting != null)
                    colSetting.Settings.First = column.Visible;
            }
        }

        /// <summary>
        /// The on/off column is visible only if at least one entity has CanOnOff set, so an empty
        /// list hides it; if no column has the field name EntityOnOffPowerProperty, nothing
        /// happens. When the Visible handler is attached, this change is also written back to the
        /// saved settings.
        /// </summary>
        private void refreshOnOffColumn()
        {
            bool onOffColumnVisible = RemoteableEntities.Any(r => r.CanOnOff);
            var dataGridColumn = xcdgSystemList.Columns.FirstOrDefault(c => c.FieldName.Equals("EntityOnOffPowerProperty"));
            if (dataGridColumn != null)
                dataGridColumn.Visible = onOffColumnVisible;
        }

        /// <summary>
        /// An empty static settings list means no layout has been saved yet, so one is built from
        /// the columns' current state. Otherwise each column takes Visible and VisiblePosition from
        /// the entry whose Header matches its FieldName ignoring case, and a column without an
        /// entry gets one appended from its current values. For example, BuildSettings skips the
        /// name column, so the next call here finds no entry for it and appends one.
        /// </summary>
        public void RefreshColumns()
        {
            if (SystemListFeaturePlugin.ColumnSettings.Count == 0)
            {
                //first time
                this.BuildSettings();
            }
            else
            {
                ColumnSettings currentSettings;
                ColumnSettings newSettings;

                foreach (var column in this.xcdgSystemList.Columns)
                {
                    currentSettings = SystemListFeaturePlugin.ColumnSettings
                        .Where(cs => string.Equals(cs.Header, column.FieldName, StringComparison.CurrentCultureIgnoreCase))
                        .FirstOrDefault();
                    if (currentSettings != null)
                    {
                        column.Visible = currentSettings.Settings.First;
                        column.VisiblePosition = currentSettings.Settings.Second;
                    }
                    else
                    {
                        //add column (the last one)
                        newSettings = new ColumnSettings { Header = column.FieldName, Settings = new Pair<bool, int> { First = column.Visible, Second = column.VisiblePosition } };
                        SystemListFeaturePlugin.ColumnSettings.Add(newSettings);
                    }
                }
            }
            // An index of -1 leaves no row selected after the columns change.
            this.xcdgSystemList.SelectedIndex = -1;
        }

        /// <summary>
        /// Records every column's current visibility and position except the one whose lower-cased
        /// FieldName is "name".
        /// </summary>
        private void BuildSettings()
        {
            ColumnSettings newSettings;

            foreach (var column in this.xcdgSystemList.Columns)
            {
                if (!"name".Equals(column.FieldName.ToLower()))
                {
                    newSettings = new ColumnSettings { Header = column.FieldName, Settings = new Pair<bool, int> { First = column.Visible, Second = column.VisiblePosition } };
                    SystemListFeaturePlugin.ColumnSettings.Add(newSettings);
                }
            }
        }

        /// <summary>
        /// After a Yes answer, with Yes as the default button, Mute is called on the wrapper of
        /// each RemoteableEntityAndChannelsWrapper item in the grid's Items; a No answer changes
        /// nothing.
        /// </summary>
        private void OnMuteAllClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmation = MessageBox.Show(
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ConfirmMuteAllDevices),
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.MuteAllDevicesQuestion),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                Helper.GetMessageBoxOptions());

            if (confirmation == MessageBoxResult.Yes)
            {
                foreach (var remtEntity in xcdgSystemList.Items.OfType<RemoteableEntityAndChannelsWrapper>())
                {
                    remtEntity.EntityWrapper.Mute();
                }
            }
        }

        /// <summary>
        /// Same confirmation flow as mute all, calling UnMute on each grid item's entity wrapper.
        /// </summary>
        private void OnUnMuteAllClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmation = MessageBox.Show(
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ConfirmUnmuteAllDevices),
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.UnmuteAllDevicesQuestion),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                Helper.GetMessageBoxOptions());

            if (confirmation == MessageBoxResult.Yes)
            {
                foreach (var remtEntity in xcdgSystemList.Items.OfType<RemoteableEntityAndChannelsWrapper>())
                {
                    remtEntity.EntityWrapper.UnMute();
                }
            }
        }

        /// <summary>
        /// Same confirmation flow, calling TurnOn on each grid item's entity wrapper.
        /// </summary>
        private void OnTurnOnAllClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmation = MessageBox.Show(
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ConfirmTurnOnAllDevices),
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.TurnOnAllDevicesQuestion),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                Helper.GetMessageBoxOptions());

            if (confirmation == MessageBoxResult.Yes)
            {
                foreach (var remtEntity in xcdgSystemList.Items.OfType<RemoteableEntityAndChannelsWrapper>())
                {
                    remtEntity.EntityWrapper.TurnOn();
                }
            }
        }

        /// <summary>
        /// Same confirmation flow, calling TurnOff on each grid item's entity wrapper.
        /// </summary>
        private void OnTurnOffAllClick(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmation = MessageBox.Show(
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ConfirmTurnOffAllDevices),
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.TurnOffAllDevicesQuestion),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                Helper.GetMessageBoxOptions());

            if (confirmation == MessageBoxResult.Yes)
            {
                foreach (var remtEntity in xcdgSystemList.Items.OfType<RemoteableEntityAndChannelsWrapper>())
                {
                    remtEntity.EntityWrapper.TurnOff();
                }
            }
        }

        /// <summary>
        /// Refreshes the view so that sorting chosen through the header takes effect; nothing
        /// happens if the ItemsSource is not a DataGridCollectionView.
        /// </summary>
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            DataGridCollectionView view = xcdgSystemList.ItemsSource as DataGridCollectionView;

            if (view != null)
                view.Refresh();
        }

        /// <summary>
        /// Only proceeds when the ItemsSource is a DataGridCollectionView. Columns using the
        /// autoFilterControlExStyle resource are cleared through AutoFilterControlEx, and every
        /// other column has its AutoFilterValues entry in the view cleared. A single Refresh at the
        /// end applies all the cleared filters at once.
        /// </summary>
        private void OnClearAllFilters(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmation = MessageBox.Show(
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ClearAllFiltersQuestion),
                LocalizationManager.GetResource<string>(Localization.Helper.LocalizationSource, TextKeys.ClearAllFiltersQuestion),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.Yes,
                Helper.GetMessageBoxOptions());

            if (confirmation == MessageBoxResult.Yes)
            {
                DataGridCollectionView view = xcdgSystemList.ItemsSource as DataGridCollectionView;

                if (view != null)
                {
                    foreach (var column in xcdgSystemList.Columns)
                    {
                        if (column.AutoFilterControlStyle == this.Resources["autoFilterControlExStyle"])
                            AutoFilterControlEx.ClearColumnAutoFilterControl(column);
                        else
                            view.AutoFilterValues[column.FieldName].Clear();
                    }
                    view.Refresh();
                }
            }
        }

        /// <summary>
        /// The clicked button's Name becomes the persisted RowSize on the static plugin, so later
        /// instances of the control start with the same preset.
        /// </summary>
        private void OnMetersSizeClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            if (button != null)
            {
                SystemListFeaturePlugin.RowSize = button.Name;
                setRowHeight();
            }
        }

        /// <summary>
        /// Matching is a case-sensitive substring test, and "Small" is tested first. A null RowSize
        /// or one containing "Small" selects 30/0/16, one containing "Mid" selects 40/20/36, and
        /// anything else selects 55/35/51. For example, a button named with "Mid" in it gives a row
        /// height of 40.
        /// </summary>
        private void setRowHeight()
        {
            if (SystemListFeaturePlugin.RowSize == null || SystemListFeaturePlugin.RowSize.Contains("Small"))
            {
                RowsHeight = ROW_HEIGHT_SMALL;
                MetersHeight = METERS_HEIGHT_SMALL;
                GrMetersHeight = GR_METERS_HEIGHT_SMALL;
            }
            else if (SystemListFeaturePlugin.RowSize.Contains("Mid"))
            {
                RowsHeight = ROW_HEIGHT_MEDIUM;
                MetersHeight = METERS_HEIGHT_MEDIUM;
                GrMetersHeight = GR_METERS_HEIGHT_MEDIUM;
            }
            else
            {
                RowsHeight = ROW_HEIGHT_LARGE;
                MetersHeight = METERS_HEIGHT_LARGE;
                GrMetersHeight = GR_METERS_HEIGHT_LARGE;
            }
        }

        /// <summary>
        /// Refreshes the view once a filter box has loaded so its filter is applied; nothing
        /// happens if the ItemsSource is not a DataGridCollectionView.
        /// </summary>
        private void OnFilterBoxLoaded(Object obj, RoutedEventArgs e)
        {
            DataGridCollectionView view = xcdgSystemList.ItemsSource as DataGridCollectionView;

            if (view != null)
                view.Refresh();
        }

        /// <summary>
        /// Walks up from the clicked element to the enclosing DataCell, then runs ShowEntityDetails
        /// with the row's entity and the cell's field name, targeting the main window. Clicks
        /// outside a cell, or in rows that are not RemoteableEntityAndChannelsWrapper, do nothing.
        /// </summary>
        private void OnShowDetailsButtonClick(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as DependencyObject;
            if (originalSource == null)
                return;

            var cell = VisualTreeHelper.FindParent<DataCell>(originalSource, null);
            if (cell != null)
            {
                var remtEntity = cell.DataContext as RemoteableEntityAndChannelsWrapper;
                if (remtEntity != null)
                {
                    UICommands.ShowEntityDetails.Execute(new object[] { remtEntity.EntityWrapper.Entity, cell.FieldName }, Application.Current.MainWindow);
                }
            }
        }
    }
}
