/*
 * Builds and runs preset transfer macros for the audio devices of an AudioSystem, with separate
 * state for each device family. Attaching registers the families of remoteable models. Adding a
 * family creates its device, preset-entry, source and destination slots, all keyed by family ID.
 * Selecting a family sets up its sources, which picks a Source, and that in turn fills the
 * destinations and the preset list. Password, path, source and destination setters mark a shared
 * action cache invalid, and EnsureMacroActions rebuilds it from CreateActions on the next request.
 * Play picks an action builder for each ready device and loads the result into that device's proxy
 * feature macro, which then runs it.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Features.PresetManager.Actions;
using DalroVio.Audio.Features.PresetManager.Localization;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows.Presets;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Macroing;
using DalroVio.MVVM;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

namespace DalroVio.Audio.Features.PresetManager
{
    /// <summary>
    /// Also implements INotifyPropertyChanged itself, raising named notifications through
    /// OnPropertyChanged for every bindable property below, including dependent ones such as
    /// SpeakersLibrary and Featureables.
    /// </summary>
    public class PresetManagerFeature : Audio.Windows.Feature, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a lock check fails. The id is the 1-based slot number, a speaker preset's
        /// IndexName, or a file name without extension; the single-device raise helper leaves it at
        /// the default "0".
        /// </summary>
        public delegate void OnWrongUnlockingPasswordEventDelegate(Audio.Windows.IFeatureable device, string id = "0");
        public event OnWrongUnlockingPasswordEventDelegate OnWrongUnlockingPasswordEvent;
        /// <summary>
        /// Raised from the speaker preset builder when a library row's "Data" column does not hold
        /// a Dictionary&lt;String, String&gt;; that row is skipped and building continues.
        /// </summary>
        public delegate void OnErrorOccurredEventDelegate(string message, Audio.Windows.IFeatureable device);
        public event OnErrorOccurredEventDelegate OnErrorOccurredEvent;
        /// <summary>
        /// Direct cast of the base factory, so it throws InvalidCastException if the feature was
        /// created by any other factory type.
        /// </summary>
        public new PresetManagerFeatureFactory Factory
        {
            get { return (PresetManagerFeatureFactory)base.Factory; }
        }

        /// <summary>
        /// Direct cast of the attached target; the entity events and model manager used in
        /// OnAttached are reached through this typed view.
        /// </summary>
        public new AudioSystem Target
        {
            get { return (AudioSystem)base.Target; }
        }

        /// <summary>
        /// Returns the read-only wrapper for the selected family's devices, or null while no family
        /// is selected; its contents come from OnEntityAdded and OnEntityRemoved.
        /// </summary>
        public SimpleReadOnlyObservableCollection<Audio.Windows.IFeatureable> Featureables
        {
            get
            {
                if (SelectedFamily == null) return null;
                return m_ReadOnlyFeatureables[SelectedFamily.ID];
            }
        }



        /// <summary>
        /// Wraps the same per-family collection that PresetsList returns (see OnElementAdded), so
        /// entries added through PresetsList show up here as well.
        /// </summary>
        public SimpleReadOnlyObservableCollection<Audio.Windows.PresetEntry> PresetsListRO
        {
            get
            {
                if (SelectedFamily == null) return null;
                return m_ReadOnlyPresetsList[SelectedFamily.ID];
            }
        }

        /// <summary>
        /// Editable entries for the selected family. The Adau and IPresetManageable builders use an
        /// entry's position in this list as its slot index, so reordering entries changes the
        /// target slots.
        /// </summary>
        public SimpleObservableCollection<Audio.Windows.PresetEntry> PresetsList
        {
            get
            {
                if (SelectedFamily == null) return null;
                return m_PresetsList[SelectedFamily.ID];
            }
        }

        /// <summary>
        /// Typed in as a double; it is cast to int for the lock macro actions and turned into a
        /// string with ToString for the Adau and IPresetManageable password checks. Only a real
        /// change notifies and invalidates the action cache.
        /// </summary>
        public double Password
        {
            get { return m_Password; }
            set
            {
                if (value == m_Password)
                {
                    return;
                }
                else
                {
                    m_Password = value;
                    OnPropertyChanged("Password");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// Acts as a floor in GetPresetManageableMacroActions: when Password or NewPassword is
        /// below it, its own string is used instead. For example, with Password 0 and MinPassword
        /// 1, the code sent is "1".
        /// </summary>
        public double MinPassword
        {
            get { return m_MinPassword; }
            set
            {
                if (value == m_MinPassword)
                {
                    return;
                }
                else
                {
                    m_MinPassword = value;
                    OnPropertyChanged("MinPassword");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// Takes effect only when Action is not Update. It is used for
        /// ChangePasswordPresetMacroAction, the closing SetLockStatusMacroAction, the Adau
        /// SetSlotLockingCommand and the IPresetManageable lock command.
        /// </summary>
        public double NewPassword
        {
            get { return m_NewPassword; }
            set
            {
                if (value == m_NewPassword)
                {
                    return;
                }
                else
                {
                    m_NewPassword = value;
                    OnPropertyChanged("NewPassword");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// Cast to Byte and passed to the closing SetLockStatusMacroAction when Action is
        /// ChangeCode; the other paths do not use it.
        /// </summary>
        public double LockPresetsNumber
        {
            get { return m_LockPresetsNumber; }
            set
            {
                if (value == m_LockPresetsNumber)
                {
                    return;
                }
                else
                {
                    m_LockPresetsNumber = value;
                    OnPropertyChanged("LockPresetsNumber");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// Selects the closing lock steps (Update or ChangeCode) in every builder. As an
        /// auto-property it raises no notification and leaves the action cache flag untouched.
        /// </summary>
        public PresetsActions Action { get; set; }

        /// <summary>
        /// When not None, each preset's own SlotUnLockingPassword and SlotLockingPassword replace
        /// Password and NewPassword in GetPresetManageableMacroActions.
        /// </summary>
        public PresetSlotLockingMode LockingMode { get; set; }

        /// <summary>
        /// Static String.Equals treats two nulls as equal, so setting the same value, null
        /// included, raises nothing. ResetList clears it to String.Empty.
        /// </summary>
        public string ListLastImportSource
        {
            get { return m_ListLastImportSource; }
            set
            {
                if (String.Equals(m_ListLastImportSource, value))
                {
                    return;
                }
                m_ListLastImportSource = value;
                OnPropertyChanged("ListLastImportSource");
            }
        }

        /// <summary>
        /// Adau downloads write their presets list file here. The K series import path reads the
        /// backing field when the cache is built, so a change is picked up through the cache
        /// invalidation below.
        /// </summary>
        public string DownloadPath
        {
            get { return m_DownloadPath; }
            set
            {
                if (String.Equals(m_DownloadPath, value))
                {
                    return;
                }
                else
                {
                    m_DownloadPath = value;
                    OnPropertyChanged("DownloadPath");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// The getter returns null when no family is selected. The setter ignores null and equal
        /// values and indexes by SelectedFamily.ID, so a family must already be selected. On a
        /// change it rebuilds Destinations from the new source and then fills the preset list if
        /// that list is still empty.
        /// </summary>
        public SourceOrDestination Source
        {
            get
            {
                if (SelectedFamily == null) return null;
                return m_Source[SelectedFamily.ID];
            }
            set
            {
                if (value != null && !Equals(m_Source[SelectedFamily.ID], value))
                {
                    m_Source[SelectedFamily.ID] = value;
                    OnPropertyChanged("Source");
                    m_IsActionsCacheInvalid.Value = true;
                    InitializeDestinations();
                    InitializePresetsList();
                }
            }
        }

        /// <summary>
        /// Stored per family like Source, but changing it rebuilds nothing else; it only
        /// invalidates the action cache so the next build uses the new target.
        /// </summary>
        public SourceOrDestination Destination
        {
            get
            {
                if (SelectedFamily == null) return null;
                return m_Destination[SelectedFamily.ID];
            }
            set
            {
                if (value != null && !Equals(m_Destination[SelectedFamily.ID], value))
                {
                    m_Destination[SelectedFamily.ID] = value;
                    OnPropertyChanged("Destination");
                    m_IsActionsCacheInvalid.Value = true;
                }
            }
        }

        /// <summary>
        /// Adding a family here creates all its per-family collections through OnElementAdded.
        /// Removing one drops the device and preset collections but leaves its source and
        /// destination entries.
        /// </summary>
        public ObservableDictionary<int, IDeviceFamily> DeviceFamilies
        {
            get { return m_DeviceFamilies; }
        }

        /// <summary>
        /// Sorted again on every read; OnAttached uses its first element when no K Series family
        /// was found.
        /// </summary>
        public IList<IDeviceFamily> DeviceFamiliesSorted
        {
            get { return m_DeviceFamilies.Values.ToSortedList(); }
        }

        /// <summary>
        /// The change test compares IDs, so a different family object with the same ID is ignored.
        /// InitializeSources runs before the notifications so bound views read the new family's
        /// Source and Destinations. The value must not be null, because InitializeSources
        /// enumerates its MemorySlots.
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
        /// The getter returns null unless a family is selected and has a stored list. The setter
        /// stores the list and selects its first element, which cascades through the Source setter
        /// into InitializeDestinations and InitializePresetsList. Sources.First() enumerates the
        /// stored sequence again, which can be a deferred LINQ query.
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
            set
            {
                m_Sources[SelectedFamily.ID] = value;
                OnPropertyChanged("Sources");
                Source = Sources.Any() ? Sources.First() : null;
            }
        }

        /// <summary>
        /// Fed by InitializeDestinations. Assigning a list also selects its first element as
        /// Destination, which invalidates the action cache.
        /// </summary>
        public IEnumerable<SourceOrDestination> Destinations
        {
            get
            {
                if (SelectedFamily != null && m_Destinations != null && m_Destinations.ContainsKey(SelectedFamily.ID))
                    return m_Destinations[SelectedFamily.ID];
                else
                    return null;
            }
            set
            {
                m_Destinations[SelectedFamily.ID] = value;
                OnPropertyChanged("Destinations");
                Destination = Destinations.Any() ? Destinations.First() : null;
            }
        }


        /// <summary>
        /// Derived from the selected family's type. The first time it turns true, the status
        /// library events are hooked and the library copy is made.
        /// </summary>
        public bool SupportSpeakerPreset
        {
            get
            {
                return m_SupportSpeakerPreset;
            }
            set
            {
                if (m_SupportSpeakerPreset == value)
                    return;
                m_SupportSpeakerPreset = value;
                raiseOnPropertyChangedSupportSpeakerPreset();
            }
        }

        /// <summary>
        /// A copy of the shared status library with three extra bool columns. Each refresh replaces
        /// the whole table, so Upload, Override and Lock values set on the previous copy are not
        /// carried over.
        /// </summary>
        public DataTable SpeakersLibrary { get; private set; }

        /// <summary>
        /// The filters are only stored here. Each change also notifies SpeakersLibrary so bound
        /// views can apply it; the table itself is not filtered by this class. The empty-string
        /// field defaults let the first Equals call run on a non-null value.
        /// </summary>
        public string BrandFilter
        {
            get { return m_BrandFilter; }
            set
            {
                if (m_BrandFilter.Equals(value)) return;
                m_BrandFilter = value;
                OnPropertyChanged("BrandFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        public string FamilyFilter
        {
            get { return m_FamilyFilter; }
            set
            {
                if (m_FamilyFilter.Equals(value)) return;
                m_FamilyFilter = value;
                OnPropertyChanged("FamilyFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        public string ModelFilter
        {
            get { return m_ModelFilter; }
            set
            {
                if (m_ModelFilter.Equals(value)) return;
                m_ModelFilter = value;
                OnPropertyChanged("ModelFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        /// <summary>
        /// 0 is the reset value used by ResetFilters. It matches the "Any" entry at index 0 of
        /// WaysNumberFilterOptions, whose entries "1" to "8" sit at indexes 1 to 8.
        /// </summary>
        public int WaysNumberFilter
        {
            get { return m_WaysNumberFilter; }
            set
            {
                if (m_WaysNumberFilter == value) return;
                m_WaysNumberFilter = value;
                OnPropertyChanged("WaysNumberFilter");
                OnPropertyChanged("SpeakersLibrary");
            }
        }

        /// <summary>
        /// Filled in the constructor with "Any" followed by "1" to "8".
        /// </summary>
        public List<string> WaysNumberFilterOptions { get; set; }

        /// <summary>
        /// Code sent with GetSpeakerPresetLockCommand for each library row whose Lock column is
        /// ticked.
        /// </summary>
        public double SpPassword
        {
            get
            {
                return m_SpPassword;
            }
            set
            {
                if (m_SpPassword == value) return;
                m_SpPassword = value;
                OnPropertyChanged("SpPassword");
            }
        }

        /// <summary>
        /// Checked against every locked on-board or library speaker preset before it is deleted or
        /// replaced; a failed check raises OnWrongUnlockingPasswordEvent for that preset.
        /// </summary>
        public double SpUnlockPassword
        {
            get
            {
                return m_SpUnlockPassword;
            }
            set
            {
                if (m_SpUnlockPassword == value) return;
                m_SpUnlockPassword = value;
                OnPropertyChanged("SpUnlockPassword");
            }
        }

        /// <summary>
        /// When true, every on-board speaker preset gets a delete action first, and the per-row
        /// Override delete is skipped so no preset is deleted twice.
        /// </summary>
        public bool SpDeleteAll
        {
            get { return m_SpDeleteAll; }
            set
            {
                if (m_SpDeleteAll == value) return;
                m_SpDeleteAll = value;
                OnPropertyChanged("SpDeleteAll");
            }
        }

        /// <summary>
        /// Only stored and notified here; no builder in this class reads it.
        /// </summary>
        public int SpSelectedPresets
        {
            get { return m_SpSelectedPresets; }
            set
            {
                if (m_SpSelectedPresets == value) return;
                m_SpSelectedPresets = value;
                OnPropertyChanged("SpSelectedPresets");
            }
        }

        /// <summary>
        /// Public entry point for rebuilding the library copy; the three status library row
        /// handlers below route through it.
        /// </summary>
        public void RefreshSpeakerLibrary()
        {
            SetSpeakerLibrary();
        }

        /// <summary>
        /// Resolves the status library provider from the IoC container on every call and copies its
        /// table. Each extra column defaults to false, so existing and new rows hold a Boolean that
        /// GetSpeakerPresetMangeableMacroActions can cast without special handling.
        /// </summary>
        private void SetSpeakerLibrary()
        {
            var viewModel = Caliburn.Micro.IoC.Get<DalroVio.MVVM.IProvideStatusLibrary>();
            var copy = viewModel.StatusLibrary.Copy();
            DataColumn dc = new DataColumn("Upload", typeof(bool)) { DefaultValue = false };
            copy.Columns.Add(dc);
            dc = new DataColumn("Override", typeof(bool)) { DefaultValue = false };
            copy.Columns.Add(dc);
            dc = new DataColumn("Lock", typeof(bool)) { DefaultValue = false };
            copy.Columns.Add(dc);

            SpeakersLibrary = copy;

            // Marks the copy as made, so later changes of SupportSpeakerPreset to true do not copy
            // again or resubscribe; from then on the row handlers keep the copy current.
            m_updated = true;
            OnPropertyChanged("SpeakersLibrary");
        }

        /// <summary>
        /// Each setter notifies only if its value changes, so this raises between zero and four
        /// SpeakersLibrary notifications.
        /// </summary>
        public void ResetFilters()
        {
            BrandFilter = "";
            ModelFilter = "";
            FamilyFilter = "";
            WaysNumberFilter = 0;
        }

        private void raiseOnPropertyChangedSelectedFamily()
        {
            OnPropertyChanged("SelectedFamily");
            // Recomputed on each selection so switching to a family without speaker preset support
            // turns the speaker preset UI state off.
            SupportSpeakerPreset = SelectedFamily is ISupportSpeakerPresetManagement;
        }

        /// <summary>
        /// Hooks the library events only while the copy has not been made yet. Removing each
        /// handler before adding it leaves exactly one subscription even if this path runs more
        /// than once.
        /// </summary>
        private void raiseOnPropertyChangedSupportSpeakerPreset()
        {
            OnPropertyChanged("SupportSpeakerPreset");
            if (SupportSpeakerPreset && !m_updated)
            {
                var viewModel = Caliburn.Micro.IoC.Get<DalroVio.MVVM.IProvideStatusLibrary>();
                if (viewModel != null && viewModel.StatusLibrary != null)
                {
                    viewModel.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
                    viewModel.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
                    viewModel.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;

                    viewModel.StatusLibrary.RowDeleted += StatusLibrary_RowDeleted;
                    viewModel.StatusLibrary.RowChanged += StatusLibrary_RowChanged;
                    viewModel.StatusLibrary.TableNewRow += StatusLibrary_TableNewRow;
                }
                SetSpeakerLibrary();
            }
        }

        /// <summary>
        /// These three handlers rebuild the whole copy on every single row event, so a bulk edit of
        /// the status library rebuilds it once per affected row.
        /// </summary>
        private void StatusLibrary_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            RefreshSpeakerLibrary();
        }

        private void StatusLibrary_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            RefreshSpeakerLibrary();
        }

        private void StatusLibrary_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            RefreshSpeakerLibrary();
        }

        #region Privates

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The filter strings start empty rather than null because their setters call Equals on the
        /// current value.
        /// </summary>
        private string m_ModelFilter = "";
        private string m_BrandFilter = "";
        private string m_FamilyFilter = "";
        /// <summary>
        /// Both speaker preset codes start at 1, like the slot password fields set in the
        /// constructor.
        /// </summary>
        private double m_SpPassword = 1;
        private double m_SpUnlockPassword = 1;

        /// <summary>
        /// Devices currently in the target, grouped by family ID; only families already registered
        /// in m_DeviceFamilies receive entries.
        /// </summary>
        private readonly ObservableDictionary<int, SimpleObservableCollection<Audio.Windows.IFeatureable>> m_Featureables;
        /// <summary>
        /// Dirty flag for m_ActionsCache. Its Lock also serialises rebuilds in EnsureMacroActions,
        /// and it starts true so the first request builds the cache.
        /// </summary>
        private readonly ThreadSafe<bool> m_IsActionsCacheInvalid;
        /// <summary>
        /// One entry per preset slot of the family once InitializePresetsList has run for it; edits
        /// to entries invalidate the action cache.
        /// </summary>
        private readonly ObservableDictionary<int, SimpleObservableCollection<Audio.Windows.PresetEntry>> m_PresetsList;
        private readonly ObservableDictionary<int, SimpleReadOnlyObservableCollection<Audio.Windows.IFeatureable>> m_ReadOnlyFeatureables;
        private readonly ObservableDictionary<int, SimpleReadOnlyObservableCollection<Audio.Windows.PresetEntry>> m_ReadOnlyPresetsList;
        private string m_DownloadPath;
        private string m_ListLastImportSource;
        private double m_LockPresetsNumber;
        private double m_NewPassword;
        private double m_Password;
        private double m_MinPassword;
        /// <summary>
        /// The chosen source and destination per family. OnElementAdded seeds both with null, so
        /// the setters can index a newly added family right away.
        /// </summary>
        private readonly ObservableDictionary<int, SourceOrDestination> m_Source;
        private readonly ObservableDictionary<int, SourceOrDestination> m_Destination;
        private readonly ObservableDictionary<int, IDeviceFamily> m_DeviceFamilies;
        private IDeviceFamily m_SelectedFamily;
        /// <summary>
        /// The selectable sources per family, stored the first time the family is selected;
        /// InitializeSources only builds them if no list exists yet.
        /// </summary>
        private readonly ObservableDictionary<int, IEnumerable<SourceOrDestination>> m_Sources;
        private readonly ObservableDictionary<int, IEnumerable<SourceOrDestination>> m_Destinations;
        /// <summary>
        /// Set once the speaker library copy exists and never cleared in this class.
        /// </summary>
        private bool m_updated;
        private bool m_SupportSpeakerPreset;
        private int m_WaysNumberFilter;
        private bool m_SpDeleteAll;
        private int m_SpSelectedPresets;

        /// <summary>
        /// All dictionaries are created and their handlers subscribed before the base class can
        /// attach the feature, so families added in OnAttached find every per-family structure
        /// ready.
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

            m_Featureables = new ObservableDictionary<int, SimpleObservableCollection<Audio.Windows.IFeatureable>>();
            m_Featureables.CollectionChanged += m_Featureables_CollectionChanged;

            m_ReadOnlyFeatureables = new ObservableDictionary<int, SimpleReadOnlyObservableCollection<Audio.Windows.IFeatureable>>();
            m_ReadOnlyFeatureables.CollectionChanged += m_ReadOnlyFeatureables_CollectionChanged;

            m_PresetsList = new ObservableDictionary<int, SimpleObservableCollection<Audio.Windows.PresetEntry>>();
            m_PresetsList.CollectionChanged += m_PresetsList_CollectionChanged;
            
            m_ReadOnlyPresetsList = new ObservableDictionary<int, SimpleReadOnlyObservableCollection<Audio.Windows.PresetEntry>>();
            m_ReadOnlyPresetsList.CollectionChanged += m_ReadOnlyPresetsList_CollectionChanged;

            // Defaults to an "Exported Audio Presets" folder under the user's personal folder; the
            // folder is not created here.
            m_DownloadPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Exported Audio Presets");
            m_ListLastImportSource = String.Empty;

            m_MinPassword = 1;
            m_Password = 1;
            m_NewPassword = 1;
            m_LockPresetsNumber = 1;
            Action = PresetsActions.Update;
            SpeakersLibrary = new DataTable();
            WaysNumberFilter = 0;
            WaysNumberFilterOptions = new List<string>();
            WaysNumberFilterOptions.Add("Any");
            // Produces "1" to "8" after the leading "Any".
            for (int i = 0; i < 8; i++)
            {
                WaysNumberFilterOptions.Add((i + 1).ToString());
            }
        }

        /// <summary>
        /// These eight handlers map whole-dictionary changes, such as a family being added or
        /// removed, onto the matching property notification.
        /// </summary>
        private void m_ReadOnlyPresetsList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("PresetsListRO");
        }

        private void m_PresetsList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("PresetsList");
        }

        private void m_ReadOnlyFeatureables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Featureables");
        }

        private void m_Featureables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Featureables");
        }

        private void m_Destinations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Destinations");
        }

        private void m_Sources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Sources");
        }

        private void m_Destination_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Destination");
        }

        private void m_Source_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Source");
        }

        /// <summary>
        /// Drops the per-family device and preset collections; the entries in m_Source,
        /// m_Destination, m_Sources and m_Destinations stay.
        /// </summary>
        private void m_DeviceFamilies_OnElementRemoved(IDeviceFamily element)
        {
            m_Featureables.Remove(element.ID);
            m_ReadOnlyFeatureables.Remove(element.ID);
            m_PresetsList.Remove(element.ID);
            m_ReadOnlyPresetsList.Remove(element.ID);
        }

        /// <summary>
        /// Creates the mutable device and preset collections, their read-only wrappers and null
        /// source and destination slots under the family ID. Each gets an inner-change handler so
        /// item edits notify too. The family is selected only after everything exists, because
        /// selection reaches InitializePresetsList, which indexes m_PresetsList.
        /// </summary>
        private void m_DeviceFamilies_OnElementAdded(ObservableDictionary<int, IDeviceFamily>.AddEventArgs pAddEventArgs)
        {
            m_Featureables.Add(pAddEventArgs.Value.ID, new SimpleObservableCollection<Audio.Windows.IFeatureable>());
            m_Featureables[pAddEventArgs.Value.ID].CollectionChanged += m_Featurables_Inner_CollectionChanged;
            // Both read-only views wrap the live collections, one through AsReadOnlyObservable and
            // one through the constructor, so neither needs refilling.
            m_ReadOnlyFeatureables.Add(pAddEventArgs.Value.ID, m_Featureables[pAddEventArgs.Value.ID].AsReadOnlyObservable());
            m_ReadOnlyFeatureables[pAddEventArgs.Value.ID].CollectionChanged += m_ReadOnlyFeaturables_Inner_CollectionChanged;
            m_PresetsList.Add(pAddEventArgs.Value.ID, new SimpleObservableCollection<Audio.Windows.PresetEntry>());
            m_PresetsList[pAddEventArgs.Value.ID].CollectionChanged += m_PresetsList_Inner_CollectionChanged;
            m_ReadOnlyPresetsList.Add(pAddEventArgs.Value.ID, new SimpleReadOnlyObservableCollection<Audio.Windows.PresetEntry>(m_PresetsList[pAddEventArgs.Value.ID]));
            m_ReadOnlyPresetsList[pAddEventArgs.Value.ID].CollectionChanged += m_ReadOnlyPresetsList_Inner_CollectionChanged;
            m_Source.Add(pAddEventArgs.Value.ID, null);
            m_Destination.Add(pAddEventArgs.Value.ID, null);
            // The first family added becomes the selection; later additions leave the selection
            // alone.
            if (SelectedFamily == null)
            {
                SelectedFamily = pAddEventArgs.Value;
            }
        }

        /// <summary>
        /// These four handlers cover item-level changes inside each family's collections, which the
        /// dictionary-level handlers above do not see.
        /// </summary>
        private void m_ReadOnlyPresetsList_Inner_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("PresetsListRO");
        }

        private void m_PresetsList_Inner_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("PresetsList");
        }

        private void m_ReadOnlyFeaturables_Inner_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Featureables");
        }

        private void m_Featurables_Inner_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Featureables");
        }

        /// <summary>
        /// Fills the selected family's list only while it is empty, so switching sources back and
        /// forth keeps entries that were already edited. The entry count comes from
        /// GetMaxNumberOfPresets. The -= before the fill and the += in finally keep exactly one
        /// subscription of the dictionary handler, even if filling throws.
        /// </summary>
        public void InitializePresetsList()
        {
            try
            {
                if (SelectedFamily != null && Source != null && m_PresetsList[SelectedFamily.ID].Count == 0)
                {
                    var tmp = m_SelectedFamily.GetMaxNumberOfPresets();
                    m_PresetsList.CollectionChanged -= OnPresetsListCollectionChanged;
                    for (int i = 0; i < tmp; i++)
                    {
                        // Each entry records its family ID and gets a handler so that any property
                        // edit marks the action cache invalid.
                        var entry = new Audio.Windows.PresetEntry() { DeviceFamilyId = m_SelectedFamily.ID };
                        m_PresetsList[SelectedFamily.ID].Add(entry);
                        entry.PropertyChanged += OnPresetEntryPropertyChanged;
                    }
                }
                OnPropertyChanged("PresetsList");
                OnPropertyChanged("PresetsListRO");
            }
            finally
            {
                m_PresetsList.CollectionChanged += OnPresetsListCollectionChanged;
                // Runs in finally, so SupportSpeakerPreset follows the selected family even when
                // no fill happened.
                SupportSpeakerPreset = SelectedFamily is ISupportSpeakerPresetManagement;
            }
        }

        /// <summary>
        /// Builds sources only the first time a family is selected; later selections just re-notify
        /// so views bind to the values stored for that family.
        /// </summary>
        private void InitializeSources()
        {
            if (Sources == null || !Sources.Any())
            {
                var tmpSources = new List<SourceOrDestination>();
                foreach (Entities.DeviceFamilyMemorySlot slot in SelectedFamily.MemorySlots)
                {
                    // Splits each memory slot into 50-preset chunks. For example, 120 presets give
                    // Ceiling(2.4) = 3 chunks with offsets 0, 50 and 100 and descriptions ending
                    // "0", "1" and "2". A slot of 50 or fewer presets keeps its plain description
                    // with offset 0, and a slot with 0 presets adds nothing.
                    for (int j = 0; j < Math.Ceiling((decimal)slot.NumberOfPresets / 50); j++)
                    {
                        tmpSources.Add(new SourceOrDestination()
                        {
                            allAvailableSlots = tmpSources,
                            MemorySlot = slot,
                            Description = slot.Description + (slot.NumberOfPresets > 50 ? j.ToString() : ""),
                            Offset = j * 50
                        });
                    }
                }

                // Keeps only readable chunks. The Where is deferred, so Sources re-runs the filter
                // on the captured list each time it is enumerated.
                Sources = tmpSources.Where(s => s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadOnly || s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadWrite);
            }
            else
            {
                OnPropertyChanged("Source");
                OnPropertyChanged("Sources");
                OnPropertyChanged("Destination");
                OnPropertyChanged("Destinations");
            }
        }

        private void InitializeDestinations()
        {
            // Destinations come from the current source. A null Source passes null on to the
            // Destinations setter.
            Destinations = (Source == null ? null : Source.getAvailableDestinations());
        }

        /// <summary>
        /// Any change of the preset list dictionary or of an entry forces the next
        /// EnsureMacroActions to rebuild.
        /// </summary>
        private void OnPresetsListCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            m_IsActionsCacheInvalid.Value = true;
        }

        private void OnPresetEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            m_IsActionsCacheInvalid.Value = true;
        }

        /// <summary>
        /// Subscribes to entity events first, then registers the families of remoteable models,
        /// skipping those described as "D Series", "Q Series", "M Series" and "IPAL". Adding the
        /// first family auto-selects it, and the final step may move the selection to the first K
        /// Series family found.
        /// </summary>
        protected override void OnAttached()
        {
            Target.EntityAdded += OnEntityAdded;
            Target.EntityRemoved += OnEntityRemoved;
            IDeviceFamily kSeriesAdded = null;
            foreach (IEntityModel model in Target.ModelManager.Models.Values.Where(v => v is IRemoteableEntityModel))
            {
                if (!model.DeviceFamily.Description.Equals("D Series") && !model.DeviceFamily.Description.Equals("Q Series") && !model.DeviceFamily.Description.Equals("M Series") && !model.DeviceFamily.Description.Equals("IPAL"))
                {
                    m_DeviceFamilies.Add(model.DeviceFamily.ID, model.DeviceFamily);
                    if (model.DeviceFamily.Description.Equals("K Series") && kSeriesAdded == null)
                    {
                        kSeriesAdded = m_DeviceFamilies[model.DeviceFamily.ID];
                    }
                }
            }
            if (m_DeviceFamilies.Count > 0)
            {
                // Prefers K Series; otherwise takes the first family in sorted order.
                SelectedFamily = kSeriesAdded ?? DeviceFamiliesSorted.First();
            }
        }

        protected override void OnDetached()
        {
            // Only the entity events are removed here; the status library subscriptions are
            // removed in Dispose.
            Target.EntityAdded -= OnEntityAdded;
            Target.EntityRemoved -= OnEntityRemoved;
        }

        protected override void Dispose(bool disposing)
        {
            // Resolves the same provider used when subscribing and removes the three row handlers
            // before base disposal.
            var viewModel = Caliburn.Micro.IoC.Get<DalroVio.MVVM.IProvideStatusLibrary>();
            if (viewModel != null && viewModel.StatusLibrary != null)
            {
                viewModel.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
                viewModel.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
                viewModel.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only families registered on attach get devices. The cast throws InvalidCastException if
        /// the entity does not implement IFeatureable.
        /// </summary>
        private void OnEntityAdded(object sender, EntityAddedEventArgs args)
        {
            if (m_Featureables.ContainsKey(args.Entity.Model.DeviceFamily.ID))
            {
                m_Featureables[args.Entity.Model.DeviceFamily.ID].Add((Audio.Windows.IFeatureable)args.Entity);
            }
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            if (m_Featureables.ContainsKey(args.Entity.Model.DeviceFamily.ID))
            {
                m_Featureables[args.Entity.Model.DeviceFamily.ID].Remove((Audio.Windows.IFeatureable)args.Entity);
            }
        }

        /// <summary>
        /// Copies the delegate to a local first so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Clears the import source and resets every entry of the selected family. Setting IsActive
        /// to false means all builders skip these entries until they are selected again.
        /// </summary>
        public void ResetList()
        {
            ListLastImportSource = string.Empty;
            foreach (var preset in PresetsList)
            {
                preset.Reset();
                preset.IsActive = false;
            }
        }

        #endregion

        #region Macro actions

        /// <summary>
        /// Actions built for the selected family's source and destination; all K series devices in
        /// a Play run share the same action objects from this array.
        /// </summary>
        private MacroAction[] m_ActionsCache;

        /// <summary>
        /// Checks and rebuilds under the write lock, so concurrent callers cannot build twice.
        /// ToArray runs the lazy iterators right away, so the cache holds actions built from the
        /// state at that moment. A family must be selected and both its source and destination set.
        /// </summary>
        private void EnsureMacroActions()
        {
            using (var writeToken = m_IsActionsCacheInvalid.Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                if (m_IsActionsCacheInvalid.Value)
                {
                    m_ActionsCache = CreateActions(m_Source[SelectedFamily.ID], m_Destination[SelectedFamily.ID]).ToArray();
                    m_IsActionsCacheInvalid.Value = false;
                }
            }
        }

        /// <summary>
        /// A Folder source takes precedence, writing file entries to the device. Otherwise a Folder
        /// destination reads the device to disk, and any other pair copies device memory to device
        /// memory.
        /// </summary>
        private IEnumerable<MacroAction> CreateActions(SourceOrDestination source, SourceOrDestination destination)
        {
            if (source.MemorySlot.MemoryType == MemoryTypeEnum.Folder)
            {
                return CreateExportActions(m_PresetsList[SelectedFamily.ID].ToArray(), destination.MemorySlot.MemoryType, destination.Offset);
            }
            else if (destination.MemorySlot.MemoryType == MemoryTypeEnum.Folder)
            {
                return CreateImportActions(source.MemorySlot.MemoryType, source.Offset, m_DownloadPath);
            }
            else
            {
                return CreateMoveActions(source.MemorySlot.MemoryType, source.Offset, destination.MemorySlot.MemoryType, destination.Offset);
            }
        }

        /// <summary>
        /// When the destination is Internal, it reads the lock state and opens it with Password
        /// before any write, then closes according to Action. Action values other than Update and
        /// ChangeCode add no closing step.
        /// </summary>
        private IEnumerable<MacroAction> CreateExportActions(Audio.Windows.PresetEntry[] entries, MemoryTypeEnum destination, Int32 destinationSlot)
        {
            //get all available presets
            yield return new GetAvailablePresetsActionMacro(new GetAvailablePresets(destination), destination, _Helper.IsKAmplifier);

            //reload lock's information 
            if (destination == MemoryTypeEnum.Internal)
            {
                yield return new GetLockStatusMacroAction();
                yield return new SetLockStatusMacroAction(0, 0, (int)Password);
            }

            //erase/place each preset
            for (var i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];

                // Skipped entries still advance i, so each entry keeps its own slot: with
                // destination offset 50, entry 3 goes to slot 53.
                if (!entry.IsActive)
                    continue;

                if (entry.IsEmpty)
                {
                    foreach (var action in CreateEraseActions(destination, destinationSlot + i)) yield return action;
                }
                else
                {
                    foreach (var action in this.CreateUploadActions(entry, destination, destinationSlot + i)) yield return action;
                }
            }

            if (destination == MemoryTypeEnum.Internal)
            {
                switch (Action)
                {
                    case PresetsActions.Update:
                        //reload lock's information
                        yield return new SetLockStatusMacroAction((int)Password);
                        break;
                    case PresetsActions.ChangeCode:
                        //update internal locks and change codes
                        yield return new ChangePasswordPresetMacroAction((int)Password, (int)NewPassword);
                        yield return new SetLockStatusMacroAction(1, (Byte)LockPresetsNumber, (int)NewPassword);
                        break;
                }
            }
        }

        /// <summary>
        /// K and DSP4 families first read the preset list from the source, each with its own
        /// command; other families go straight to downloading.
        /// </summary>
        private IEnumerable<MacroAction> CreateImportActions(MemoryTypeEnum source, Int32 sourceOffset, String folderPath)
        {
            if (SelectedFamily is KModelFamily)
            {
                //K series clears the UI user presets list, so we need to repopulate it
                yield return new GetAvailablePresetsActionMacro(new GetAvailablePresets(source), source, _Helper.IsKAmplifier);
            }
            else if (SelectedFamily is DalroVio.Audio.Models.DSP4.DSP4ModelFamily)
            {
                // Get available presets
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.DSP4.Commands.GetPresetList(), source, _Helper.IsDsp4);
            }

            //write presets to disk
            for (var i = 0; i < m_Source[SelectedFamily.ID].MemorySlot.NumberOfPresets; i++)
            {
                foreach (var action in CreateDownloadActions(source, sourceOffset + i))
                {
                    yield return action;
                }
            }

            //save presets list
            foreach (var action in CreatePresetsFileActions(folderPath))
            {
                yield return action;
            }
        }

        /// <summary>
        /// The closing lock steps after the copies mirror CreateExportActions, but the copy covers
        /// a fixed block of slots instead of a list of entries.
        /// </summary>
        private IEnumerable<MacroAction> CreateMoveActions(MemoryTypeEnum source, Int32 sourceOffset, MemoryTypeEnum destination, Int32 destinationOffset)
        {
            //get all available presets
            if (SelectedFamily is KModelFamily)
            {
                yield return new GetAvailablePresetsActionMacro(new GetAvailablePresets(source), source, _Helper.IsKAmplifier);
            }
            else if (SelectedFamily is DalroVio.Audio.Models.DSP4.DSP4ModelFamily)
            {
                // Get available presets
                yield return new GetAvailablePresetsActionMacro(new Audio.Common.DSP4.Commands.GetPresetList(), source, _Helper.IsDsp4);
            }


            //reload lock's information 
            if (destination == MemoryTypeEnum.Internal)
            {
                yield return new GetLockStatusMacroAction();
                yield return new SetLockStatusMacroAction(0, 0, (int)Password);
            }

            // Always copies 50 consecutive slots. For example, source offset 50 and destination
            // offset 0 copy slot 50 to 0 through slot 99 to 49.
            for (int i = 0; i < 50; i++)
            {
                foreach (var action in CreateCopyActions(source, sourceOffset + i, destination, destinationOffset + i)) yield return action;
            }

            if (destination == MemoryTypeEnum.Internal)
            {
                switch (Action)
                {
                    case PresetsActions.Update:
                        //reload lock's information
                        yield return new SetLockStatusMacroAction((int)Password);
                        break;
                    case PresetsActions.ChangeCode:
                        //update internal locks and change codes
                        yield return new ChangePasswordPresetMacroAction((int)Password, (int)NewPassword);
                        yield return new SetLockStatusMacroAction(1, (Byte)LockPresetsNumber, (int)NewPassword);
                        break;
                }
            }
        }

        /// <summary>
        /// Both local functions capture sourceSlot, so each action's gate checks the availability
        /// of this slot and not of another one. The steps run in order: read the name, load only if
        /// the earlier result is defined, validate, then store.
        /// </summary>
        private IEnumerable<MacroAction> CreateCopyActions(MemoryTypeEnum source, int sourceSlot, MemoryTypeEnum destination, int destinationSlot)
        {
            Boolean canExecute(MacroActionArgs actionArgs, out Boolean skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailable(actionArgs, (Byte)sourceSlot, out skip);
            };

            Boolean canExecuteIfLastResultNotUndefined(MacroActionArgs actionArgs, out Boolean skip)
            {
                return _Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, (Byte)sourceSlot, out skip);
            }

            //load current preset name
            yield return new GetPresetNameMacroAction(new GetPresetName(source, (Byte)sourceSlot), source, (Byte)sourceSlot, _Helper.IsKAmplifier, canExecute);

            // load the preset
            yield return new LoadPresetMacroAction(new LoadPreset(source, (Byte)sourceSlot), source, (Byte)sourceSlot, _Helper.IsKAmplifier, canExecuteIfLastResultNotUndefined, true);

            //validate to apply presetId
            yield return new ValidatePresetMacroAction(false);

            //store to the destination
            yield return new StorePresetMacroAction(destination, (Byte)destinationSlot);
        }

        /// <summary>
        /// Writes the entry's saved status to the device, validates it, then stores it under the
        /// entry's name; the status comes from the entry, not from a device read.
        /// </summary>
        private IEnumerable<MacroAction> CreateUploadActions(Audio.Windows.PresetEntry entry, MemoryTypeEnum destination, Int32 destinationSlot)
        {
            yield return new SetStatusMacroAction(entry.Name, entry.Status, _Helper.IsKAmplifier);

            //validate to apply result
            yield return new ValidatePresetMacroAction(true);

            //store to the destination
            yield return new StorePresetMacroAction(destination, (Byte)destinationSlot, entry.Name);
        }

        /// <summary>
        /// K series reads the name, loads the preset and refreshes base values. DSP4 loads with
        /// LoadPresetAndReadValues on sourceSlot + 2 and a gate that always runs. Every family ends
        /// with the export action, and other families get only that.
        /// </summary>
        private IEnumerable<MacroAction> CreateDownloadActions(MemoryTypeEnum source, Int32 sourceSlot)
        {
            MacroActionCanExecuteCallback readingCanExecute = null;
            MacroActionCanExecuteCallback exportingCanExecute = null;

            if (SelectedFamily is KModelFamily)
            {
                Boolean canExecute(MacroActionArgs actionArgs, out Boolean skip)
                {
                    return _Helper.CanExecuteIfPresetIsAvailable(actionArgs, (Byte)sourceSlot, out skip);
                };

                Boolean canExecuteIfLastResultNotUndefined(MacroActionArgs actionArgs, out Boolean skip)
                {
                    return _Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, (Byte)sourceSlot, out skip);
                }

                //read current preset name
                yield return new GetPresetNameMacroAction(new GetPresetName(source, (Byte)sourceSlot), source, (Byte)sourceSlot, _Helper.IsKAmplifier, canExecute);

                //load the preset
                yield return new LoadPresetMacroAction(new LoadPreset(source, (Byte)sourceSlot), source, (Byte)sourceSlot, _Helper.IsKAmplifier, canExecuteIfLastResultNotUndefined, true);

                //update base values
                yield return new GetBaseValuesMacroAction(new GetBaseValues(), _Helper.IsKAmplifier, _Helper.CanExecuteIfLastResultNotUndefined);
            }
            else if (SelectedFamily is DalroVio.Audio.Models.DSP4.DSP4ModelFamily)
            {
                //load the preset
                yield return new LoadPresetMacroAction(new LoadPresetAndReadValues((Byte)(sourceSlot + 2), 0), source, (Byte)sourceSlot, _Helper.IsDsp4, (MacroActionArgs actionArgs, out Boolean skip) => { skip = false; return true; }, true);
            }

            //export to disk
            yield return new ExportPresetMacroAction();
        }

        /// <summary>
        /// The slot is cast to Byte, so only values 0 to 255 address distinct slots.
        /// </summary>
        private static IEnumerable<MacroAction> CreateEraseActions(MemoryTypeEnum storage, Int32 slot)
        {
            //erase the preset

            yield return new ErasePresetMacroAction(storage, (Byte)slot);
        }

        /// <summary>
        /// The second argument is passed as true here and in the Adau download path.
        /// </summary>
        private static IEnumerable<MacroAction> CreatePresetsFileActions(String folderPath)
        {
            yield return new CreatePresetsListFileMacroAction(folderPath, true);
        }

        /// <summary>
        /// Retries the play actions
        /// if featurables is null or empty, then all the stored featureables are selected.
        /// </summary>
        public void Retry(params Audio.Windows.IFeatureable[] featurables)
        {
            // Requires a selected family when no devices are passed. Devices without a proxy
            // feature from this factory are skipped.
            if (featurables == null || featurables.Length == 0)
            {
                featurables = m_Featureables[SelectedFamily.ID].ToArray();
            }
            foreach (var featurable in featurables)
            {
                var pmFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (pmFeature != null) pmFeature.Macro.Retry();
            }
        }

        /// <summary>
        /// Retrieves the download and erase action for the Adau based classes
        /// </summary>
        /// <returns></returns>
        private List<MacroAction> GetAdauMacroActions(bool[] adauSlotsLockingState, Models.Adau.Base.AdauBased adau)
        {
            // Builds one flat list for one device: first a download block when the family's source
            // is internal, then an upload and lock block when its destination is internal.
            var toRet = new List<MacroAction>();

            if (m_Source[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.Internal)
            {
                // Iterates the first module's first memory slot count and, for each slot, every
                // module: read the name, fetch the data in fragments, export.
                for (int i = 0; i < adau.Modules[0].MemorySlots[0].NumberOfPresets; i++)
                {
                    foreach (AdauBasedModule module in adau.Modules)
                    {
                        toRet.Add(new GetPresetNameMacroAction(new GetCurrentPresetNameCommand((UInt32)module.Index, (Byte)i), MemoryTypeEnum.Internal, (Byte)i, _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined));

                        //download the preset data
                        var fragmentations = Math.Max(1, (8));
                        var presetBytesLeft = 8 * 1484;
                        var currentOffset = 0;
                        var currentIteration = 0;

                        while (presetBytesLeft > 0)
                        {
                            currentIteration++;

                            int fragmentationLen = Math.Min(presetBytesLeft, 1484);

                            toRet.Add(new GenericMacroAction(new GetPresetDataCommand((UInt32)module.Index, (Byte)i, currentOffset, fragmentationLen), "Preset download (step " + currentIteration + "/" + fragmentations + ")", "Download preset data from " + module.Name + " slot " + (i + 1), _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: true));

                            presetBytesLeft -= 1484;
                            currentOffset += fragmentationLen;
                        }

                        toRet.Add(new ExportPresetMacroAction());
                    }
                }

                // A single presets list file for all downloaded slots is written to DownloadPath.
                toRet.Add(new CreatePresetsListFileMacroAction(DownloadPath, true));
            }

            if (m_Destination[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.Internal)
            {
                // Packs the hardware lock flags into a bitmask; for example [true, false, true]
                // gives 1 + 4 = 5. Any nonzero value turns on the password checks below.
                UInt16 sl = 0;
                for (Int32 i = 0; i < adau.SlotLockingInfo.Length; i++)
                    sl += (UInt16)(adau.SlotLockingInfo[i] ? Math.Pow(2, i) : 0);

                Boolean isThereALockedSlotInHardware = sl != 0;

                List<UInt32> presetsList = new List<uint>();
                foreach (var preset in PresetsList)
                {
                    // The slot index is the entry's position in PresetsList, found with IndexOf.
                    var sequentialIndex = PresetsList.IndexOf(preset);
                    if (preset.IsActive)
                    {
                        var slotId = sequentialIndex;

                        foreach (AdauBasedModule module in adau.Modules)
                        {
                            if (!preset.IsEmpty)
                            {
                                var moduleIndex = ((AdauBasedModule)module).Index;
                                // The module index is recorded before the lock check, so the final
                                // list refresh includes modules whose upload was skipped. A module
                                // appears once for each non-empty active preset.
                                presetsList.Add((UInt32)moduleIndex);
                                if (isThereALockedSlotInHardware && adau.SlotIsLocked(module.Index, sequentialIndex))
                                {
                                    // A locked slot with a wrong password skips only this module's
                                    // upload; the other modules and slots continue.
                                    if (!adau.CheckLockingPassword(Password.ToString()))
                                    {
                                        continue;
                                    }
                                }

                                object binaryData;

                                // Retrieve the binary data from the new Macro action
                                if (!preset.Status.Status.Registry.TryGetValue("Module_" + moduleIndex, out binaryData))
                                {
                                    var moduleId = "Module" + module.IndexforUser + "Components";
                                    Boolean hasFoundBinaryData = false;

                                    foreach (var aggregatedStatus in preset.Status.ChildrenStatus)
                                    {
                                        if (aggregatedStatus.Id == moduleId)
                                        {
                                            hasFoundBinaryData = aggregatedStatus.Registry.TryGetValue("ActivePresetData", out binaryData);
                                            break;
                                        }
                                    }

                                    if(!hasFoundBinaryData)
                                    {
                                        if(!preset.Status.ChildrenStatus[0].Registry.TryGetValue("Module1_Activepresetbinarydata", out binaryData))
                                        {
                                            if (!preset.Status.Status.Registry.TryGetValue("rawData",out binaryData))
                                            {
                                                throw new Exception("Binary data not present in pam file");
                                            }
                                        }
                                    }
                                }

                                var moduleBinaryData = ((Byte[])binaryData).GetCopy();

                                // Retrieve the module and update preset name
                                var selectedModule = adau.Modules[moduleIndex];
                                // The name is padded with spaces to 30 characters before being
                                // written into the binary; PadRight leaves longer names unchanged.
                                selectedModule.UpdatePresetNameInBinary(moduleBinaryData, preset.Name.PadRight(30, ' '));

                                //set aux + check crc
                                var setPreset = new SetPresetLoadCommand((UInt32)moduleIndex, (Byte)slotId, moduleBinaryData, true, false, true);
                                var uploadAction = new GenericMacroAction(setPreset, "Preset upload to AUX", "Importing preset \"" + preset.Name + "\" to " + module.Name + " slot AUX", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfCrcHasGoneWell, retryOnNotExecuted: true);
                                toRet.Add(uploadAction);

                                //load preset + store preset
                                var isAtualPreset = selectedModule.ActivePreset.RemoteState == slotId;

                                var loadPreset = new SetPresetLoadCommand2((UInt32)moduleIndex, (Byte)slotId, !isAtualPreset, isAtualPreset);
                                var IoAction = new GenericMacroAction(loadPreset, "Preset store from AUX to slot", "Storing preset \"" + preset.Name + "\" from " + module.Name + " AUX to slot " + (slotId + 1), _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: true);
                                toRet.Add(IoAction);
                            }
                        }

                        if (this.Action != PresetsActions.Update)
                        {
                            // Rewrites the lock bits for this slot. With sequentialIndex 1, bits
                            // 1, 5, 9 and 13 are set or cleared from adauSlotsLockingState[1].
                            // Only positions 0 to 3 match any j.
                            for (int j = 0; j < 16; j++)
                            {
                                if (j % 4 == sequentialIndex)
                                {
                                    if (adauSlotsLockingState[sequentialIndex])
                                    {
                                        sl |= (UInt16)(1 << j);
                                    }
                                    else
                                    {
                                        sl &= (UInt16)~(1 << j);
                                    }
                                }
                            }
                        }
                    }
                }
                // The slot locking command is sent with NewPassword and the updated mask only when
                // Action is not Update, and only if no slot was locked or Password passes.
                // Otherwise the device-only wrong-password event fires.
                if (!isThereALockedSlotInHardware || adau.CheckLockingPassword(Password.ToString()))
                {
                    if (this.Action != PresetsActions.Update)
                    {
                        var slAction = new GenericMacroAction(new SetSlotLockingCommand(NewPassword.ToString(), sl), "Slot Locking", "Setting slot locking", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: true);
                        toRet.Add(slAction);
                    }
                }
                else
                {
                    RaiseOnWrongUnlockingPasswordEvent(adau);
                }
                // The refresh is added only when at least one non-empty active preset produced a
                // module index.
                if (presetsList.Count > 0)
                {
                    var listAction = new GenericMacroAction(new Audio.Common.Adau.Commands.GetPresetList(presetsList.ToArray()), "Refresh presets list", "Refreshing presets list", _Helper.IsAdaubased, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: true);
                    toRet.Add(listAction);
                }
            }

            return toRet;
        }

        /// <summary>
        /// Retrieves the download and erase action for the K Series classes
        /// </summary>
        /// <returns></returns>
        private List<MacroAction> GetKseriesMacroActions()
        {
            // Each caller gets its own list, but the list holds the same cached action objects.
            EnsureMacroActions();
            return m_ActionsCache.ToList();
        }

        private List<MacroAction> GetPresetManageableMacroActions(Audio.Windows.IFeatureable featurable)
        {
            // Returns an empty list when the device is not IPresetManageable or cannot list
            // presets. Only Folder to Internal builds uploads here; Internal to Folder reuses the
            // cached actions, and any other pair returns nothing.
            var toRet = new List<MacroAction>();

            var pm = featurable as Audio.Windows.Presets.IPresetManageable;
            if (pm == null)
            {
                return toRet;
            }
            if (!pm.CanPresetList())
            {
                return toRet;
            }

            var source = m_Source[SelectedFamily.ID];
            var destination = m_Destination[SelectedFamily.ID];
            if (source.MemorySlot.MemoryType == MemoryTypeEnum.Folder && destination.MemorySlot.MemoryType == MemoryTypeEnum.Internal)
            {
                foreach (var preset in PresetsList.Where(entry => entry.IsActive))
                {
                    // The entry's Id becomes its list position, cast to Byte. The code to use is
                    // either Password floored at MinPassword or, when LockingMode is not None, the
                    // entry's own unlocking password.
                    preset.Id = (Byte)PresetsList.IndexOf(preset);
                    String pass = Password < MinPassword ? MinPassword.ToString() : Password.ToString();

                    if (LockingMode != PresetSlotLockingMode.None)
                    {
                        pass = preset.SlotUnLockingPassword;
                        preset.Password = Utilities.ExtractCodeFromPassword(preset.SlotUnLockingPassword);
                    }
                    else
                    {
                        preset.Password = Utilities.ExtractCodeFromPassword(pass);
                    }

                    // The device list is requested once for each preset, just before that preset's
                    // lock check.
                    pm.PresetList(MemoryTypeEnum.Internal);
                    Boolean isprepresetlocked = pm.PresetIsLocked(0, preset.Id);

                    // An unlocked slot, or a locked one whose password matches, gets the aux step
                    // (only when the device supports it and the entry has data), the import and,
                    // unless Action is Update, a lock command. A failed check raises the event
                    // with the 1-based slot number.
                    if (!isprepresetlocked || pm.CheckSlotLockingPassword(pass, preset))
                    {
                        if (preset.Status != null || !preset.IsEmpty)
                        {
                            if (pm is ISupportAuxPresetCommand)
                            {
                                var aux = new SetAuxMacroAction(preset.Name, preset.Status, _Helper.IsIPresetManageable);
                                toRet.Add(aux);
                            }
                        }

                        if (Action != PresetsActions.ChangeCode)
                        {
                            // IsEditable records whether the slot was locked, except under
                            // ChangeCode, where it is left unchanged.
                            preset.IsEditable = isprepresetlocked;
                        }

                        var preCmd = pm.GetPresetImportCommand(preset);

                        var uAction = new GenericMacroAction(preCmd, "Preset upload", "Importing preset " + preset.Name + " on slot n. " + (preset.Id + 1), _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, preCmd));
                        toRet.Add(uAction);

                        if (Action != PresetsActions.Update)
                        {
                            // The new code is floored at MinPassword like the unlock code, or
                            // taken from the entry when LockingMode is not None. In None mode, an
                            // entry that is not editable also stores the unlock code as its
                            // SlotUnLockingPassword.
                            String pass1 = NewPassword < MinPassword ? MinPassword.ToString() : NewPassword.ToString();

                            if (LockingMode != PresetSlotLockingMode.None)
                            {
                                pass1 = preset.SlotLockingPassword;
                            }
                            else
                            {
                                if (!preset.IsEditable)
                                {
                                    preset.SlotUnLockingPassword = pass;
                                }
                            }
                            var plkCmd = pm.GetPresetLockCommand(pass1, preset);
                            var lkAction = new GenericMacroAction(plkCmd, "Slot Locking", "Setting slot locking", _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, plkCmd));
                            toRet.Add(lkAction);
                        }
                    }
                    else
                    {
                        RaiseOnWrongUnlockingPasswordEvent(featurable, (preset.Id + 1).ToString());
                    }
                }
                // A final preset list reload is added after all entries, even when none was
                // active.
                var llCmd = pm.GetPresetListLoadCommand(MemoryTypeEnum.Internal);
                var llAction = new GenericMacroAction(llCmd, "Reloading preset list", $"Reloding preset list", _Helper.IsIPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, llCmd));
                toRet.Add(llAction);
            }
            else if (source.MemorySlot.MemoryType == MemoryTypeEnum.Internal && destination.MemorySlot.MemoryType == MemoryTypeEnum.Folder)
            {
                EnsureMacroActions();
                toRet = m_ActionsCache.ToList();
            }
            return toRet;
        }

        private List<MacroAction> GetSpeakerPresetMangeableMacroActions(Audio.Windows.IFeatureable featurable)
        {
            var toRet = new List<MacroAction>();

            // Returns an empty list for devices that are not ISpeakerPresetManageable. Only Folder
            // to Internal produces actions.
            var pm = featurable as ISpeakerPresetManageable;
            if (pm == null)
            {
                return toRet;
            }
            var source = m_Source[SelectedFamily.ID];
            var destination = m_Destination[SelectedFamily.ID];
            if (source.MemorySlot.MemoryType == MemoryTypeEnum.Folder && destination.MemorySlot.MemoryType == MemoryTypeEnum.Internal)
            {
                var unLockPassword = SpUnlockPassword.ToString();
                var presets = pm.GetOnBoardSpeakerPresets();

                if (SpDeleteAll)
                {

                    // Under SpDeleteAll, every on-board preset that is unlocked or whose password
                    // matches is deleted; the others raise the wrong-password event with their
                    // IndexName.
                    foreach (var preset in presets)
                    {
                        var isprepresetlocked = pm.SpeakerPresetIsLocked(preset);

                        if (!isprepresetlocked || pm.CheckSpeakerPresetLockingPassword(unLockPassword, preset))
                        {
                            var preCmd = pm.GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum.Internal, preset);
                            var uAction = new GenericMacroAction(preCmd, "Speaker preset delete", string.Format("Deleting speaker preset {0} {1} {2}", preset.IndexName, preset.Family, preset.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, preCmd));
                            toRet.Add(uAction);
                        }
                        else
                        {
                            RaiseOnWrongUnlockingPasswordEvent(featurable, preset.IndexName);
                        }

                    }
                }


                foreach (DataRow row in SpeakersLibrary.Rows)
                {
                    // Only rows with at least one of Upload, Override or Lock ticked are
                    // processed. The direct casts throw InvalidCastException if a column holds
                    // DBNull or another type.
                    if ((Boolean)row["Upload"] || (Boolean)row["Override"] || (Boolean)row["Lock"])
                    {
                        var data = row["Data"] as Dictionary<String, String>;
                        if (data == null)
                        {
                            var preset = String.Format("{0}-{1}-{2}", row["Brand"], row["Family"], row["Model"]);
                            RaiseOnErrorOccurredEvent(string.Format(LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.ErrorInvalidPreset), preset), featurable);
                            continue;
                        }
                        var preset1 = new SpeakerPresetManageable((Boolean)row["Upload"], (Boolean)row["Override"],
                                                                        (Boolean)row["Lock"], (Boolean)row["IsSnappable"],
                                                                        (Int32)row["PresetType"], (String)row["Brand"],
                                                                        (String)row["Family"], (String)row["Model"],
                                                                        (Int32)row["WaysNum"], (String)row["Description"],
                                                                        data, (String)row["Path"],
                                                                        (String)row["WaysType"]);
                        var isprepresetlocked = pm.SpeakerPresetIsLocked(preset1);
                        if (!isprepresetlocked || pm.CheckSpeakerPresetLockingPassword(unLockPassword, preset1))
                        {

                            // Override deletes the existing preset before import, unless the
                            // delete-all pass already removed it.
                            if (preset1.Override && !SpDeleteAll)
                            {
                                var delPreCmd = pm.GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum.Internal, preset1);
                                var delAction = new GenericMacroAction(delPreCmd, "Speaker preset delete", string.Format("Deleting speaker preset {0} {1} {2}", Path.GetFileNameWithoutExtension(preset1.Path), preset1.Family, preset1.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, delPreCmd));
                                toRet.Add(delAction);
                            }

                            var preCmd = pm.GetSpeakerPresetImportCommand(preset1);
                            var uAction = new GenericMacroAction(preCmd, "Speaker preset upload", string.Format("Importing speaker preset {0} {1} {2}", preset1.Brand, preset1.Family, preset1.Model), _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, preCmd));
                            toRet.Add(uAction);

                            // Locking uses SpPassword and follows the import, so the lock applies
                            // to the preset just written.
                            if (preset1.Lock)
                            {
                                var pass1 = SpPassword.ToString();
                                var plkCmd = pm.GetSpeakerPresetLockCommand(pass1, preset1);
                                var lkAction = new GenericMacroAction(plkCmd, "Speaker Preset Locking", "Setting speaker preset locking", _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, plkCmd));
                                toRet.Add(lkAction);
                            }
                        }
                        else
                        {
                            RaiseOnWrongUnlockingPasswordEvent(featurable, Path.GetFileNameWithoutExtension(preset1.Path));
                        }
                    }
                }
                var llCmd = pm.GetSpeakerPresetListCommand(SpMemoryTypeEnum.Internal);
                var llAction = new GenericMacroAction(llCmd, "Get speaker preset list command", "Reloading speaker preset list", _Helper.IsSpeakerPresetManageable, _Helper.CanExecuteIfLastResultNotUndefined, _Helper.HasSucceededIfNotRejected, retryOnNotExecuted: false, maxRetry: getMaxRetries(featurable, llCmd));
                toRet.Add(llAction);
            }
            else if (source.MemorySlot.MemoryType == MemoryTypeEnum.Internal && destination.MemorySlot.MemoryType == MemoryTypeEnum.Folder)
            {
                // Refreshes the shared cache but contributes no actions of its own for this
                // direction.
                EnsureMacroActions();
                toRet = new List<MacroAction>();
            }
            return toRet;
        }

        /// <summary>
        /// Returns -1 when the device does not provide per-command retry counts; the value is
        /// passed on as maxRetry.
        /// </summary>
        private static Int32 getMaxRetries(Audio.Windows.IFeatureable device, Command command)
        {
            Int32 maxRetries = -1;
            if (device is IProvideCommandRetries)
            {
                maxRetries = ((IProvideCommandRetries)device).GetCommandRetries(command);
            }
            return maxRetries;
        }

        /// <summary>
        /// adauSlotsLockingState is used only by the Adau builder, indexed by preset position.
        /// </summary>
        public void Play(Boolean[] adauSlotsLockingState, params Audio.Windows.IFeatureable[] featurables)
        {
            Boolean unknownDevice = false;
            // Keeps devices that are not busy and have an active link. The cast throws
            // InvalidCastException for a device that is not a RemoteableEntity. If none qualify,
            // it returns without any message.
            List<Audio.Windows.IFeatureable> readyForPlay = featurables.Where(x => !((RemoteableEntity)x).IsBusy && ((RemoteableEntity)x).IsLinkActive).ToList();
            if (!readyForPlay.Any())
            {
                return;
            }

            foreach (Audio.Windows.IFeatureable featurable in readyForPlay)
            {
                var toRetriveList = new List<MacroAction>();
                 ///KSeries        
                if (featurable is KAmplifier)
                {
                    toRetriveList = GetKseriesMacroActions();
                }
                else
                    // Ardau Based        
                    if (featurable is Models.Adau.Base.AdauBased)
                {
                    toRetriveList = GetAdauMacroActions(adauSlotsLockingState, featurable as Models.Adau.Base.AdauBased);
                }
                else if (featurable is IPresetManageable)
                {
                    if (((IPresetManageable)featurable).CanPlayPresetManager)
                    {
                        toRetriveList = GetPresetManageableMacroActions(featurable);
                    }
                    else
                    {
                        unknownDevice = true;
                        continue;
                    }
                }
                // Appended after the builder chosen above, so a device that is also
                // ISpeakerPresetManageable runs its slot preset actions first.
                if (featurable is ISpeakerPresetManageable)
                {
                    toRetriveList.AddRange(GetSpeakerPresetMangeableMacroActions(featurable));
                }
                var statusAware = featurable as IStatusAware;
                var pmFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                // New actions replace the macro only when the device is IStatusAware, has a proxy
                // feature and its macro is neither Waiting nor Running. Otherwise Play restarts
                // the macro with its existing actions.
                if (statusAware != null && pmFeature != null && pmFeature.Macro.OverallState != MacroState.Waiting && pmFeature.Macro.OverallState != MacroState.Running)
                {
                    pmFeature.Macro.Clear();
                    pmFeature.Macro.Import(toRetriveList.ToArray());
                }
                if (pmFeature != null) pmFeature.Macro.Play();
            }

            // One warning for the whole call, shown after all other devices have started.
            if (unknownDevice)
            {
                System.Windows.MessageBox.Show(LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.SomeDevicesSkipped), LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.SomeDevicesSkippedTitle), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK, Armonia.Common.Localization.Helper.GetMessageBoxOptions());
            }
        }

        /// <summary>
        /// Uses the delegate's default id "0"; the Adau builder raises this one when the password
        /// fails for the whole device.
        /// </summary>
        private void RaiseOnWrongUnlockingPasswordEvent(Audio.Windows.IFeatureable device)
        {
            if (OnWrongUnlockingPasswordEvent != null)
                this.OnWrongUnlockingPasswordEvent(device);
        }

        private void RaiseOnWrongUnlockingPasswordEvent(Audio.Windows.IFeatureable device, String id)
        {
            if (OnWrongUnlockingPasswordEvent != null)
                this.OnWrongUnlockingPasswordEvent(device, id);
        }

        /// <summary>
        /// Raised only from the speaker preset builder, with a message built from a localized
        /// resource.
        /// </summary>
        private void RaiseOnErrorOccurredEvent(String message, Audio.Windows.IFeatureable device)
        {
            if (OnErrorOccurredEvent != null)
                this.OnErrorOccurredEvent(message, device);
        }

        /// <summary>
        /// Pause the play actions
        /// if featurables is null or empty, then all the stored featureables are selected.
        /// </summary>
        public void Pause(params Audio.Windows.IFeatureable[] featurables)
        {
            // Pause clears IsBusy on every RemoteableEntity, whether or not it has a proxy
            // feature.
            if (featurables == null || featurables.Length == 0)
            {
                featurables = m_Featureables[SelectedFamily.ID].ToArray();
            }
            foreach (var featurable in featurables)
            {
                var pmFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (pmFeature != null) pmFeature.Macro.Pause();
                if (featurable is RemoteableEntity)
                {
                    ((RemoteableEntity)featurable).IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Stops the play actions.
        /// if featurables is null or empty, then all the stored featureables are selected.
        /// </summary>
        public void Stop(params Audio.Windows.IFeatureable[] featurables)
        {
            // Unlike Pause, Stop clears IsBusy only on devices that have a proxy feature from this
            // factory.
            if (featurables == null || featurables.Length == 0)
            {
                featurables = m_Featureables[SelectedFamily.ID].ToArray();
            }
            foreach (var featurable in featurables)
            {
                var pmFeature = featurable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) as PresetManagerProxyFeature;
                if (pmFeature != null)
                {
                    pmFeature.Macro.Stop();
                    if (featurable is RemoteableEntity)
                    {
                        ((RemoteableEntity)featurable).IsBusy = false;
                    }
                }
            }
        }

        #endregion
    }
}
