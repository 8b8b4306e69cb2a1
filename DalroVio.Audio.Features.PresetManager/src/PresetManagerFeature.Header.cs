/*
 * Declares the state of the preset manager feature and the bindable properties over it. Most state
 * lives in dictionaries keyed by device family ID, and the public properties read or write the
 * entry for SelectedFamily, returning null while no family is selected. Setters that change what a
 * transfer does raise PropertyChanged and set m_IsActionsCacheInvalid, so the next
 * EnsureMacroActions rebuilds the actions. Selecting a family sets off a chain: SelectedFamily
 * builds Sources, the Sources setter picks a Source, and the Source setter builds Destinations and
 * the preset list. Separately, a speaker library table is built from the shared status library,
 * restricted to the selected family's manufacturer, and rebuilt when that library changes.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    using global::DalroVio.Audio.Features.PresetManager;
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Audio.Entities.Features;
    using global::DalroVio.Audio.Entities.Presets;
    using global::DalroVio.Collections;
    using global::DalroVio.Collections.ObjectModel;
    using global::DalroVio.Entities;
    using global::DalroVio.Extensions;
    using global::DalroVio.Macroing;
    using global::DalroVio.Windows.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;

    public partial class PresetManagerFeature : Feature, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Featureable entities per family ID, with read-only views in m_ReadOnlyFeatureables. All
        /// four collection dictionaries gain an entry together when a family is added.
        /// </summary>
        private readonly ObservableDictionary<int, SimpleObservableCollection<IFeatureable>> m_Featureables;
        /// <summary>
        /// True when m_ActionsCache must be rebuilt. It starts true so the first EnsureMacroActions
        /// builds the cache, and its lock also guards that rebuild.
        /// </summary>
        private readonly ThreadSafe<bool> m_IsActionsCacheInvalid;
        private readonly ObservableDictionary<int, SimpleObservableCollection<PresetEntry>> m_PresetsList;
        private readonly ObservableDictionary<int, SimpleReadOnlyObservableCollection<IFeatureable>> m_ReadOnlyFeatureables;
        private readonly ObservableDictionary<int, SimpleReadOnlyObservableCollection<PresetEntry>> m_ReadOnlyPresetsList;
        private OnWrongUnlockingPasswordEventDelegate m_OnWrongUnlockingPasswordEvent;
        private OnErrorOccurredEventDelegate m_OnErrorOccurredEvent;
        /// <summary>
        /// Macro actions last built for the selected family's source and destination; valid only
        /// while m_IsActionsCacheInvalid is false.
        /// </summary>
        private MacroAction[] m_ActionsCache;
        private PropertyChangedEventHandler m_PropertyChanged;
        private string m_DownloadPath;
        private string m_ListLastImportSource;
        /// <summary>
        /// Passwords and the lock count are stored as doubles. When commands are built they are
        /// cast to int or byte, which truncates (12.7 becomes 12), or formatted as strings.
        /// </summary>
        private double m_LockPresetsNumber;
        private double m_NewPassword;
        private double m_Password;
        private double m_MinPassword;
        /// <summary>
        /// Selected source and destination window per family ID; null until one is chosen.
        /// </summary>
        private readonly ObservableDictionary<int, SourceOrDestination> m_Source;
        private readonly ObservableDictionary<int, SourceOrDestination> m_Destination;
        private readonly ObservableDictionary<int, IDeviceFamily> m_DeviceFamilies;
        private IDeviceFamily m_SelectedFamily;
        /// <summary>
        /// Available source and destination windows per family ID.
        /// </summary>
        private readonly ObservableDictionary<int, IEnumerable<SourceOrDestination>> m_Sources;
        private readonly ObservableDictionary<int, IEnumerable<SourceOrDestination>> m_Destinations;
        /// <summary>
        /// Set once the speaker library has been built; after that,
        /// raiseOnPropertyChangedSupportSpeakerPreset no longer hooks the status library or builds
        /// the table.
        /// </summary>
        private bool m_updated;

        private bool m_SupportSpeakerPreset;
        private int m_WaysNumberFilter;
        private bool m_SpDeleteAll;
        
        private int m_SpSelectedPresets;
        /// <summary>
        /// Manufacturer ID the speaker library was last built for; SetSpeakerLibrary skips the
        /// rebuild while it matches.
        /// </summary>
        private string m_lastManufacturerId;

        #endregion

        #region Constructor and Event Handlers

        /// <summary>
        /// Creates every dictionary and hooks its change handler before any family can be added,
        /// because the families added in OnAttached depend on these handlers.
        /// </summary>
        internal PresetManagerFeature(PresetManagerFeatureFactory factory)
            : base(factory)
        {
            m_IsActionsCacheInvalid = new ThreadSafe<bool>(true);

            m_Source = new ObservableDictionary<int, SourceOrDestination>();
            m_Source.CollectionChanged += m_Source_CollectionChanged;
            m_Destination = new ObservableDictionary<int, SourceOrDestination>();
            m_Destination.CollectionChanged += m_Destination_CollectionChanged;
            m_Sources = new ObservableDictionary<int, IEnumerable<SourceOrDestination>>();
            m_Sources.CollectionChanged += m_Sources_CollectionChanged;
            m_Destinations = new ObservableDictionary<int, IEnumerable<SourceOrDestination>>();
            m_Destinations.CollectionChanged += m_Destinations_CollectionChanged;

            m_DeviceFamilies = new ObservableDictionary<int, IDeviceFamily>();
            m_DeviceFamilies.OnElementAdded += m_DeviceFamilies_OnElementAdded;
            m_DeviceFamilies.OnElementRemoved += m_DeviceFamilies_OnElementRemoved;

            m_Featureables = new ObservableDictionary<int, SimpleObservableCollection<IFeatureable>>();
            m_Featureables.CollectionChanged += m_Featureables_CollectionChanged;
            m_ReadOnlyFeatureables = new ObservableDictionary<int, SimpleReadOnlyObservableCollection<IFeatureable>>();
            m_ReadOnlyFeatureables.CollectionChanged += m_ReadOnlyFeatureables_CollectionChanged;
            m_PresetsList = new ObservableDictionary<int, SimpleObservableCollection<PresetEntry>>();
            m_PresetsList.CollectionChanged += m_PresetsList_CollectionChanged;
            m_ReadOnlyPresetsList = new ObservableDictionary<int, SimpleReadOnlyObservableCollection<PresetEntry>>();
            m_ReadOnlyPresetsList.CollectionChanged += m_ReadOnlyPresetsList_CollectionChanged;

            // The default export folder is a subfolder of the user's personal documents folder.
            m_DownloadPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Exported Audio Presets");
            m_ListLastImportSource = string.Empty;
            // All password-like values start at 1.
            m_MinPassword = 1;
            m_Password = 1;
            m_NewPassword = 1;
            m_LockPresetsNumber = 1;
            Action = PresetsActions.None;

            SpeakersLibrary = new System.Data.DataTable();
            WaysNumberFilter = 0;
            // The options are "Any" followed by "1" to "8", nine in all, and the filter starts at
            // 0.
            WaysNumberFilterOptions = new List<string>();
            WaysNumberFilterOptions.Add("Any");
            for (int i = 0; i < 8; i++)
                WaysNumberFilterOptions.Add((i + 1).ToString());
        }

        public new PresetManagerFeatureFactory Factory
        {
            get { return (PresetManagerFeatureFactory)base.Factory; }
        }
        public new AudioSystem Target
        {
            get { return (AudioSystem)base.Target; }
        }

        /// <summary>
        /// These three getters return the collection stored for the selected family, or null when
        /// no family is selected.
        /// </summary>
        public SimpleReadOnlyObservableCollection<IFeatureable> Featureables
        {
            get { return SelectedFamily == null ? null : m_ReadOnlyFeatureables[SelectedFamily.ID]; }
        }

        public SimpleReadOnlyObservableCollection<PresetEntry> PresetsListRO
        {
            get { return SelectedFamily == null ? null : m_ReadOnlyPresetsList[SelectedFamily.ID]; }
        }

        public SimpleObservableCollection<PresetEntry> PresetsList
        {
            get { return SelectedFamily == null ? null : m_PresetsList[SelectedFamily.ID]; }
        }

        #endregion

        /// <summary>
        /// Each password and lock-count setter ignores an equal value. A real change notifies and
        /// also marks the cached actions stale, because those actions embed these values.
        /// </summary>
        public double Password
        {
            get { return m_Password; }
            set
            {
                if (value == m_Password) return;
                m_Password = value;
                OnPropertyChanged("Password");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        public double MinPassword
        {
            get { return m_MinPassword; }
            set
            {
                if (value == m_MinPassword) return;
                m_MinPassword = value;
                OnPropertyChanged("MinPassword");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        public double NewPassword
        {
            get { return m_NewPassword; }
            set
            {
                if (value == m_NewPassword) return;
                m_NewPassword = value;
                OnPropertyChanged("NewPassword");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        public double LockPresetsNumber
        {
            get { return m_LockPresetsNumber; }
            set
            {
                if (value == m_LockPresetsNumber) return;
                m_LockPresetsNumber = value;
                OnPropertyChanged("LockPresetsNumber");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        public PresetsActions Action { get; set; }

        public PresetSlotLockingMode LockingMode { get; set; }

        /// <summary>
        /// This value is not used in any command, so changing it does not invalidate the cache.
        /// </summary>
        public string ListLastImportSource
        {
            get { return m_ListLastImportSource; }
            set
            {
                if (string.Equals(m_ListLastImportSource, value)) return;
                m_ListLastImportSource = value;
                OnPropertyChanged("ListLastImportSource");
            }
        }

        public string DownloadPath
        {
            get { return m_DownloadPath; }
            set
            {
                if (string.Equals(m_DownloadPath, value)) return;
                m_DownloadPath = value;
                OnPropertyChanged("DownloadPath");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        /// <summary>
        /// A non-null source that differs from the current one is stored for the selected family.
        /// Storing it rebuilds Destinations, which also picks the first destination, and fills the
        /// preset list if that list is empty. Null is ignored, so the previous source stays.
        /// </summary>
        public SourceOrDestination Source
        {
            get
            {
                if (SelectedFamily == null)
                    return null;
                return m_Source[SelectedFamily.ID];
            }
            set
            {
                if (value == null || Equals(m_Source[SelectedFamily.ID], value))
                    return;
                m_Source[SelectedFamily.ID] = value;
                OnPropertyChanged("Source");
                m_IsActionsCacheInvalid.Value = true;

                InitializeDestinations();
                InitializePresetsList();
            }
        }

        /// <summary>
        /// As with Source, null and equal values are ignored; a change only invalidates the cached
        /// actions.
        /// </summary>
        public SourceOrDestination Destination
        {
            get
            {
                if (SelectedFamily == null)
                    return null;
                return m_Destination[SelectedFamily.ID];
            }
            set
            {
                if (value == null || Equals(m_Destination[SelectedFamily.ID], value))
                    return;
                m_Destination[SelectedFamily.ID] = value;
                OnPropertyChanged("Destination");
                m_IsActionsCacheInvalid.Value = true;
            }
        }

        public ObservableDictionary<int, IDeviceFamily> DeviceFamilies
        {
            get { return m_DeviceFamilies; }
        }

        /// <summary>
        /// A new sorted list is built on every read; OnAttached takes its first item as the initial
        /// selection.
        /// </summary>
        public IList<IDeviceFamily> DeviceFamiliesSorted
        {
            get { return m_DeviceFamilies.Values.ToSortedList(); }
        }

        /// <summary>
        /// Acts only on the first selection or on a change of family ID; selecting another object
        /// with the same ID does nothing. Sources are built before the notifications are raised, so
        /// bound views read the new family's collections.
        /// </summary>
        public IDeviceFamily SelectedFamily
        {
            get { return m_SelectedFamily; }

            set
            {
                if (m_SelectedFamily == null || m_SelectedFamily.ID != value.ID)
                {
                    m_SelectedFamily = value;
                    InitializeSources();

                    raiseOnPropertyChangedSelectedFamily();
                    OnPropertyChanged("Featureables");
                    OnPropertyChanged("PresetsList");
                    OnPropertyChanged("PresetsListRO");
                }
            }
        }

        /// <summary>
        /// Returns null while the selected family has no sources entry; InitializeSources uses this
        /// to decide whether to build them.
        /// </summary>
        public IEnumerable<SourceOrDestination> Sources
        {
            get 
            {
                if (SelectedFamily != null && m_Sources != null && m_Sources.ContainsKey(SelectedFamily.ID))
                    return m_Sources[SelectedFamily.ID];
                else
                    return null;
            }

            // Stores the value for the selected family and selects its first window; an empty
            // sequence leads to Source = null, which leaves the current source unchanged.
            set
            {
                m_Sources[SelectedFamily.ID] = value;
                OnPropertyChanged("Sources");
                Source = Sources.Any() ? Sources.First() : null;
            }
        }

        public IEnumerable<SourceOrDestination> Destinations
        {
            get
            {
                if (SelectedFamily != null && m_Destinations != null && m_Destinations.ContainsKey(SelectedFamily.ID))
                    return m_Destinations[SelectedFamily.ID];
                else
                    return null;
            }
            
            // Same pattern for destinations: the first window becomes Destination.
            set
            {
                m_Destinations[SelectedFamily.ID] = value;
                OnPropertyChanged("Destinations");
                Destination = Destinations.Any() ? Destinations.First() : null;
            }
        }

        
        /// <summary>
        /// Turning this on builds the speaker library the first time; see
        /// raiseOnPropertyChangedSupportSpeakerPreset.
        /// </summary>
        public bool SupportSpeakerPreset 
        {
            get { return m_SupportSpeakerPreset; }
            set 
            {
                if (m_SupportSpeakerPreset == value)
                    return;

                m_SupportSpeakerPreset = value;
                raiseOnPropertyChangedSupportSpeakerPreset();
            }
        }


        /// <summary>
        /// Holds the status library rows for the selected manufacturer, plus the Upload, Override
        /// and Lock flag columns that GetSpeakerPresetMangeableMacroActions reads.
        /// </summary>
        public System.Data.DataTable SpeakersLibrary { get; private set; }



        private string m_ModelFilter = "";

        /// <summary>
        /// The filter setters only notify: a change also raises SpeakersLibrary, but the table
        /// itself is not rebuilt.
        /// </summary>
        public string BrandFilter 
        {
            get { return m_BrandFilter; }
            set
            {
                if (m_BrandFilter.Equals(value))
                    return;

                m_BrandFilter = value;
                OnPropertyChanged("BrandFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        private string m_BrandFilter = "";

        public string FamilyFilter 
        {
            get { return m_FamilyFilter; }
            set
            {
                if (m_FamilyFilter.Equals(value))
                    return;

                m_FamilyFilter = value;
                OnPropertyChanged("FamilyFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        private string m_FamilyFilter = "";

        public string ModelFilter 
        {
            get { return m_ModelFilter; }
            set
            {
                if (m_ModelFilter.Equals(value))
                    return;

                m_ModelFilter = value;
                OnPropertyChanged("ModelFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        public int WaysNumberFilter 
        {
            get { return m_WaysNumberFilter; }
            set
            {
                if (m_WaysNumberFilter == value)
                    return;

                m_WaysNumberFilter = value;
                OnPropertyChanged("WaysNumberFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        public List<string> WaysNumberFilterOptions { get; set; }

        /// <summary>
        /// The speaker-preset setters notify but do not mark the cached actions stale, because
        /// speaker actions are built afresh on each Play.
        /// </summary>
        private double m_SpPassword =1;

        public double SpPassword 
        {
            get { return m_SpPassword; }
            set
            {
                if (m_SpPassword == value)
                    return;

                m_SpPassword = value;
                OnPropertyChanged("SpPassword");
            }
        }

        private double m_SpUnlockPassword = 1;

        public double SpUnlockPassword 
        {
            get { return m_SpUnlockPassword; }
            set
            {
                if (m_SpUnlockPassword == value)
                    return;

                m_SpUnlockPassword = value;
                OnPropertyChanged("SpUnlockPassword");
            }
        }

        public bool SpDeleteAll 
        {
            get { return m_SpDeleteAll; }
            set
            {
                if (m_SpDeleteAll == value)
                    return;

                m_SpDeleteAll = value;
                OnPropertyChanged("SpDeleteAll");
            }
        }

        public int SpSelectedPresets 
        {
            get { return m_SpSelectedPresets; }
            set
            {
                if (m_SpSelectedPresets == value)
                    return;

                m_SpSelectedPresets = value;
                OnPropertyChanged("SpSelectedPresets");
            }
        }

        /// <summary>
        /// Clears the last manufacturer first, so the library is always rebuilt for the selected
        /// family.
        /// </summary>
        public void RefreshSpeakerLibrary() 
        {
            m_lastManufacturerId = null;
            SetSpeakerLibrary();
        }


        /// <summary>
        /// Builds a new table from the status library rows whose ManufacturerId text equals the
        /// selected family's, then adds three bool columns that default to false. If the
        /// manufacturer is the same as last time, nothing is rebuilt.
        /// </summary>
        private void SetSpeakerLibrary() 
        {
            if (SelectedFamily.ManufacturerId == m_lastManufacturerId)
                return;

            m_lastManufacturerId = SelectedFamily.ManufacturerId;

            IEnumerable<System.Data.DataRow> tmp= from row in Caliburn.Micro.IoC.Get< DalroVio.MVVM.Interfaces.IProvideStatusLibrary> ().StatusLibrary.AsEnumerable() 
                         where row["ManufacturerId"].ToString() == SelectedFamily.ManufacturerId 
                         select row;
            
            System.Data.DataTable res = new System.Data.DataTable();
            // CopyToDataTable throws on an empty sequence, so with no matching rows the result is
            // a new table holding only the three flag columns.
            if (tmp.Any()) 
            {
                res = tmp.CopyToDataTable();
            }

            System.Data.DataColumn columnW = new System.Data.DataColumn("Upload", typeof(bool))
            {
                DefaultValue = false
            };
            
            res.Columns.Add(columnW);

            columnW = new System.Data.DataColumn("Override", typeof(bool));
            columnW.DefaultValue = false;
            res.Columns.Add(columnW);

            columnW = new System.Data.DataColumn("Lock", typeof(bool));
            columnW.DefaultValue = false;
            res.Columns.Add(columnW);

            SpeakersLibrary = res;

            // Marks the library as built, so later speaker-support changes do not hook or build
            // again.
            m_updated = true;
            OnPropertyChanged("SpeakersLibrary");
        }

        /// <summary>
        /// Each assignment goes through its setter, so only the filters that actually change raise
        /// notifications.
        /// </summary>
        public void ResetFilters() 
        {
            BrandFilter = "";
            ModelFilter = "";
            FamilyFilter = "";
            WaysNumberFilter = 0;

        }

        /// <summary>
        /// Also recomputes SupportSpeakerPreset, which can trigger the first speaker library build.
        /// </summary>
        private void raiseOnPropertyChangedSelectedFamily() 
        {
            OnPropertyChanged("SelectedFamily");

            SupportSpeakerPreset = SelectedFamily is Audio.Common.Interfaces.ISupportSpeakerPresetManagement;
        }

        private void raiseOnPropertyChangedSupportSpeakerPreset() 
        {
            OnPropertyChanged("SupportSpeakerPreset");

            // The handlers are removed before being added, so repeated passes never register them
            // twice.
            if (SupportSpeakerPreset && !m_updated)
            {
                var provideRepository = Caliburn.Micro.IoC.Get<DalroVio.MVVM.Interfaces.IProvideStatusLibrary>();
                if (provideRepository != null && provideRepository.StatusLibrary != null)
                {
                    provideRepository.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
                    provideRepository.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
                    provideRepository.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;

                    provideRepository.StatusLibrary.RowDeleted += StatusLibrary_RowDeleted;
                    provideRepository.StatusLibrary.RowChanged += StatusLibrary_RowChanged;
                    provideRepository.StatusLibrary.TableNewRow += StatusLibrary_TableNewRow;
                }

                SetSpeakerLibrary();
            }
        }
        

        /// <summary>
        /// The three status library handlers all route through RefreshSpeakerLibrary, which
        /// rebuilds the library.
        /// </summary>
        private void StatusLibrary_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            RefreshSpeakerLibrary();
        }

        private void StatusLibrary_TableNewRow(object sender, System.Data.DataTableNewRowEventArgs e)
        {
            RefreshSpeakerLibrary();
        }

        private void StatusLibrary_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
        {
            RefreshSpeakerLibrary();
        }
    }
}
