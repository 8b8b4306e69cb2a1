/*
 * Keeps a library grid's column filters and sort order in step with a filter object. The Filter
 * property defaults to one shared ActiveSpeakerLibraryFilter instance. Whenever a filter value
 * changes, the control rebuilds the predicates of the matching grid column. On load it subscribes,
 * rebuilds all three predicates and restores the sort descriptions held in a static list. On
 * unload it unsubscribes and copies the grid's current sort descriptions back into that list, so
 * the sort order survives reloads and is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DalroVio.BaseImplementations;
using DalroVio.Windows.Input;
using System.Windows.Input;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using System.Collections.ObjectModel;

namespace DalroVio.Audio.Models.Flexa.Views.Controls
{
    public partial class ActiveSpeakersLibraryControl : BaseLibraryControl
    {
        #region [- Static Fields -]

        public static readonly DependencyProperty FilterProperty;
        /// <summary>
        /// Static, so every instance reads and writes the same saved sort order. It starts with one
        /// description, on the PresetName column.
        /// </summary>
        private static readonly List<SortColumnDescription> m_columnSort;

        #endregion

        #region [- Properties -]

        public ActiveSpeakerLibraryFilter Filter
        {
            get { return (ActiveSpeakerLibraryFilter) GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        #endregion

        #region [- Constructor/Destructor -]

        static ActiveSpeakersLibraryControl()
        {
            // A default value does not fire the change callback, so the default Singleton gets no
            // subscription here. Control_Loaded subscribes it instead.
            FilterProperty = DependencyProperty.Register("Filter", typeof (ActiveSpeakerLibraryFilter),
                typeof (ActiveSpeakersLibraryControl),
                new PropertyMetadata(ActiveSpeakerLibraryFilter.Singleton, onFilterChanged));

            m_columnSort = new List<SortColumnDescription>()
            {
                new SortColumnDescription()
                {
                    ColumnName = "PresetName"
                },
            };
        }

        public ActiveSpeakersLibraryControl()
        {
            InitializeComponent();
        }

        #endregion

        #region [- Event Receivers -]

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each filter property maps to one column: Application and PresetName to columns of
            // the same name, WaysNumberFilter to "WaysNum". Any other property name is ignored.
            switch (e.PropertyName)
            {
                case "Application":
                    buildApplicationFilterPredicates();
                    break;
                case "PresetName":
                    buildPresetNameFilterPredicates();
                    break;
                case "WaysNumberFilter":
                    buildWaysNumFilterPredicates();
                    break;
            }
        }

        #endregion

        #region [- Event Handlers -]

        protected override void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            var filter = Filter;
            if (filter != null)
            {
                // The shared Singleton lives for the whole program. Without this removal its event
                // would keep a reference to this control after it unloads.
                filter.PropertyChanged -= Filter_PropertyChanged;
            }

            base.Control_Unloaded(sender, e);

            // The saved list is replaced wholesale with the grid's current descriptions. The same
            // objects are added back to the grid on the next load.
            m_columnSort.Clear();
            foreach (var desc in libraryGrid.SortColumnDescriptions)
            {
                m_columnSort.Add(desc);
            }
        }

        protected override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            var filter = Filter;
            if (filter != null)
            {
                // Removing before adding keeps exactly one subscription. This matters on repeated
                // loads and when onFilterChanged has already subscribed this filter.
                filter.PropertyChanged -= Filter_PropertyChanged;
                filter.PropertyChanged += Filter_PropertyChanged;
            }

            // Changes made while the control was unloaded raised no rebuild, so all three columns
            // are rebuilt from the current values.
            buildFilterPredicates();

            libraryGrid.SortColumnDescriptions.Clear();
            foreach (var desc in m_columnSort)
            {
                libraryGrid.SortColumnDescriptions.Add(desc);
            }

            base.Control_Loaded(sender, e);
        }

        #endregion

        #region [- Private Member Functions -]

        private void buildApplicationFilterPredicates()
        {
            setFilter("Application", FilterType.StartsWith, Filter.Application);
        }

        private void buildFilterPredicates()
        {
            buildPresetNameFilterPredicates();
            buildApplicationFilterPredicates();
            buildWaysNumFilterPredicates();
        }

        private void buildPresetNameFilterPredicates()
        {
            setFilter("PresetName", FilterType.StartsWith, Filter.PresetName);
        }

        private void buildWaysNumFilterPredicates()
        {
            // The ways filter is dropped when its value is zero or less. For example, 0 (the "Any"
            // choice) clears the column's predicates and shows every row, while 3 adds an Equals 3
            // predicate on WaysNum. The two text filters get no such check, so an empty string
            // still adds a StartsWith predicate.
            setFilter("WaysNum", FilterType.Equals, Filter.WaysNumberFilter, x => x > 0);
        }

        private static void onFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Calls from any other owner type are ignored.
            var control = d as ActiveSpeakersLibraryControl;
            if (control == null)
            {
                return;
            }

            control.onFilterChanged(e.OldValue as ActiveSpeakerLibraryFilter,
                e.NewValue as ActiveSpeakerLibraryFilter);
        }

        private void onFilterChanged(ActiveSpeakerLibraryFilter oldValue, ActiveSpeakerLibraryFilter newValue)
        {
            // The subscription moves from the old filter to the new one, so only the current
            // filter drives the grid.
            if (oldValue != null)
            {
                oldValue.PropertyChanged -= Filter_PropertyChanged;
            }

            if (newValue != null)
            {
                newValue.PropertyChanged += Filter_PropertyChanged;
            }
        }

        private void setFilter<T>(string columnName, FilterType type, T filterValue, Predicate<T> isValid = null)
        {
            // Clearing first means each call replaces the column's previous predicate and never
            // stacks a second one.
            libraryGrid.Columns[columnName].FilterPredicates.Clear();
            if (isValid == null || isValid(filterValue))
            {
                libraryGrid.Columns[columnName].FilterPredicates.Add(new FilterPredicate()
                {
                    FilterType = type,
                    FilterValue = filterValue
                });
            }
        }

        #endregion

        #region [- Inner Types -]

        /// <summary>
        /// Filter values with change notification. Each setter raises PropertyChanged only when the
        /// value really differs.
        /// </summary>
        public class ActiveSpeakerLibraryFilter : PropertyChangedBase
        {
            #region [- Fields -]

            private static ActiveSpeakerLibraryFilter m_istance;

            private int m_waysNumberFilter;

            #endregion

            #region [- Properties -]

            public static ActiveSpeakerLibraryFilter Singleton
            {
                // Created on first access and reused after that. Every control left on the default
                // value shares this one object.
                get { return m_istance ?? (m_istance = new ActiveSpeakerLibraryFilter()); }
            }

            public string PresetName
            {
                get { return m_presetName; }
                set
                {
                    // This is an ordinal string comparison, so setting the same text again raises
                    // nothing, while a change of case does raise an event.
                    if (m_presetName.Equals(value))
                    {
                        return;
                    }

                    m_presetName = value;
                    OnPropertyChanged("PresetName");
                }
            }

            public string Application
            {
                get { return m_application; }
                set
                {
                    if (m_application.Equals(value))
                    {
                        return;
                    }

                    m_application = value;
                    OnPropertyChanged("Application");
                }
            }

            public int WaysNumberFilter
            {
                get { return m_waysNumberFilter; }
                set
                {
                    if (m_waysNumberFilter == value)
                    {
                        return;
                    }

                    m_waysNumberFilter = value;
                    OnPropertyChanged("WaysNumberFilter");
                }
            }

            /// <summary>
            /// Holds "Any", "1", "2", "3", "4". Each entry's index equals the number it shows, so
            /// "Any" sits at index 0, the value setFilter treats as no filter.
            /// </summary>
            public ObservableCollection<string> WaysNumberFilterOptions { get; private set; }

            public ICommand ClearFilters { get; set; }

            #endregion

            #region [- Fields -]

            /// <summary>
            /// These start as empty strings rather than null, because the setters call Equals on
            /// the current value.
            /// </summary>
            private string m_application = "";
            private string m_presetName = "";

            #endregion

            #region [- Constructor/Destructor -]

            public ActiveSpeakerLibraryFilter()
            {
                WaysNumberFilterOptions = new ObservableCollection<string> {"Any"};
                const int maxNumWays = 4;
                for (var i = 1; i <= maxNumWays; i++)
                {
                    WaysNumberFilterOptions.Add(i.ToString());
                }

                ClearFilters = new DelegateCommand(EmptyFilters);
            }

            #endregion

            #region [- Utilities -]

            public void EmptyFilters()
            {
                // Each setter raises its own change, so clearing rebuilds the column predicates
                // one at a time, and only for values that actually changed.
                PresetName = string.Empty;
                Application = string.Empty;
                WaysNumberFilter = 0;
            }

            #endregion
        }

        #endregion
    }
}
