/*
 * Shell pane view model that moves presets between device memory slots, files and other slots for
 * the device families in the audio system, keeping a separate state per family ID. The constructor
 * creates per-family dictionaries and wires their change events. It then subscribes to entity and
 * model events and seeds the families. Selecting a family runs InitializeSources; the Source
 * setter then fills Destinations and the preset list. Macro action lists are built from the
 * selected source and destination memory types, with separate builders for K-series, ADAU,
 * IPresetManageable and speaker-preset devices. Setters that affect those actions mark a shared
 * cache invalid so EnsureMacroActions rebuilds it. Pause, Stop and Retry forward to each device's
 * preset manager proxy feature.
 */
namespace DalroVio.Audio.Extensions.PresetManager.ViewModels
{
	using Armonia.UI.ViewModels.Shell;
	using Caliburn.Micro;
	using Collections.ObjectModel;
	using Entities;
	using Entities.Features;
	using Entities.Interfaces;
	using Entities.Presets;
	using DalroVio.Audio.Windows.RoutingLayout;
	using Globalization;
	using Models.Adau.Base;
	using Models.KSeries;
	using MVVM.Interfaces;
	using DalroVio.Diagnostics;
	using DalroVio.Entities;
	using DalroVio.Extensions;
	using DalroVio.Macroing;
	using DalroVio.Plugins;
	using DalroVio.Audio.Windows;
	using PresetSlotLockingMode = DalroVio.Audio.Features.PresetManager.PresetSlotLockingMode;
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.ComponentModel.Composition;
	using System.Data;
	using System.IO;
	using System.Linq;

	[Export]
	public partial class PresetManagerFeature : ShellPane, INotifyPropertyChanged
	{
		/// <summary>
		/// Caps the ways filter options at "1" to "8" and drops speaker library rows whose WaysNum
		/// exceeds 8.
		/// </summary>
		private const Int32 MAX_SUPPORTED_DEVICE_WAYS = 0x08;

		/// <summary>
		/// Featureable devices grouped by device family ID. OnEntityAdded only adds to families
		/// that already have an entry, and those entries are created in
		/// m_DeviceFamilies_OnElementAdded.
		/// </summary>
		private readonly ObservableDictionary<Int32, SimpleObservableCollection<IFeatureable>> m_featureables;

		/// <summary>
		/// Starts true so the first EnsureMacroActions call builds m_actionsCache. Setters and
		/// preset changes set it true, and EnsureMacroActions clears it under its write lock after
		/// rebuilding.
		/// </summary>
		private readonly ThreadSafe<Boolean> m_isActionsCacheInvalid;

		private readonly ObservableDictionary<Int32, SimpleObservableCollection<PresetEntry>> m_presetsList;

		/// <summary>
		/// Read-only views over the m_featureables lists, one per family ID, built over the same
		/// list so they follow its changes.
		/// </summary>
		private readonly ObservableDictionary<Int32, SimpleReadOnlyObservableCollection<IFeatureable>> m_readOnlyFeatureables;

		private readonly ObservableDictionary<Int32, SimpleReadOnlyObservableCollection<PresetEntry>> m_readOnlyPresetsList;

		/// <summary>
		/// Holds the last CreateActions result, and is valid only while m_isActionsCacheInvalid is
		/// false.
		/// </summary>
		private MacroAction[] m_actionsCache;

		private String m_downloadPath;

		private String m_listLastImportSource;

		/// <summary>
		/// The password-like values are Doubles that the constructor starts at 1. They are cast to
		/// Int32 or Byte, or formatted with ToString, when placed in commands.
		/// </summary>
		private Double m_lockPresetsNumber;

		private Double m_newPassword;

		private Double m_password;

		private Double m_minPassword;

		/// <summary>
		/// Selected source per family ID. It starts as null from m_DeviceFamilies_OnElementAdded
		/// until the Sources setter picks the first entry.
		/// </summary>
		private readonly ObservableDictionary<Int32, SourceOrDestination> m_source;

		private readonly ObservableDictionary<Int32, SourceOrDestination> m_destination;

		/// <summary>
		/// Holds only families that pass isPresetManagerable. Its CollectionChanged handler creates
		/// and removes the per-family entries in the other dictionaries.
		/// </summary>
		private readonly ObservableDictionary<Int32, IDeviceFamily> m_deviceFamilies;

		private IDeviceFamily m_selectedFamily;

		/// <summary>
		/// Per family, the memory-slot pages a transfer can start from, as built by
		/// InitializeSources. An absent key means the pages have not been built yet.
		/// </summary>
		private readonly ObservableDictionary<Int32, IEnumerable<SourceOrDestination>> m_sources;

		private readonly ObservableDictionary<Int32, IEnumerable<SourceOrDestination>> m_destinations;

		/// <summary>
		/// Becomes true after the first SetSpeakerLibrary call. From then on, turning
		/// SupportSpeakerPreset on neither resubscribes the library events nor rebuilds the table.
		/// </summary>
		private Boolean m_updated = false;
		private Boolean m_supportSpeakerPreset;

		private Int32 m_waysNumberFilter;

		private Boolean m_spDeleteAll = false;

		private Int32 m_spSelectedPresets;

		/// <summary>
		/// Manufacturer whose rows the current SpeakersLibrary holds. An unforced SetSpeakerLibrary
		/// call returns early while this still matches.
		/// </summary>
		private String m_lastManufacturerId;

		/// <summary>
		/// Last import source text per family ID. ListLastImportSource creates an entry on first
		/// access.
		/// </summary>
		private readonly Dictionary<Int32, String> m_dictionaryImportSources = new Dictionary<Int32, String>();

		public event OnWrongUnlockingPasswordEventDelegate OnWrongUnlockingPasswordEvent;

		public event OnErrorOccurredEventDelegate OnErrorOccurredEvent;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises only on a real change, and the raise method hooks the speaker library when the
		/// flag turns on.
		/// </summary>
		public Boolean SupportSpeakerPreset { get => m_supportSpeakerPreset; set { if (m_supportSpeakerPreset == value) return; m_supportSpeakerPreset = value; this.raiseOnPropertyChangedSupportSpeakerPreset(); } }

		/// <summary>
		/// After notifying, recomputes SupportSpeakerPreset from whether the new family implements
		/// ISupportSpeakerPresetManagement, which can trigger the library wiring below.
		/// </summary>
		private void raiseOnPropertyChangedSelectedFamily()
		{
			this.OnPropertyChanged(nameof(this.SelectedFamily));
			this.SupportSpeakerPreset = this.SelectedFamily is Common.Interfaces.ISupportSpeakerPresetManagement;
		}

		private void raiseOnPropertyChangedSupportSpeakerPreset()
		{
			this.OnPropertyChanged(nameof(this.SupportSpeakerPreset));

			// Runs only while the library has not been built. Each handler is removed before it is
			// added, so the shared status table never holds two copies of it.
			if (SupportSpeakerPreset && !m_updated)
			{
				//Handle Event for refresh Library after speaker lib updated
				IProvideStatusLibrary provideSpeakerPresetLibrary = IoC.Get<IProvideStatusLibrary>();

				if ((provideSpeakerPresetLibrary != null) && (provideSpeakerPresetLibrary.StatusLibrary != null))
				{
					provideSpeakerPresetLibrary.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
					provideSpeakerPresetLibrary.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
					provideSpeakerPresetLibrary.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;
					provideSpeakerPresetLibrary.StatusLibrary.RowDeleted += StatusLibrary_RowDeleted;
					provideSpeakerPresetLibrary.StatusLibrary.RowChanged += StatusLibrary_RowChanged;
					provideSpeakerPresetLibrary.StatusLibrary.TableNewRow += StatusLibrary_TableNewRow;
				}

				// Builds SpeakersLibrary for the selected family's manufacturer right away,
				// without waiting for a library event.
				SetSpeakerLibrary();
			}
		}

		/// <summary>
		/// Each of the three table events forces a rebuild, because the manufacturer is unchanged
		/// and an unforced call would return early.
		/// </summary>
		private void StatusLibrary_RowChanged(Object sender, DataRowChangeEventArgs e)
		{
			RefreshSpeakerLibrary(true);
		}

		private void StatusLibrary_TableNewRow(Object sender, DataTableNewRowEventArgs e)
		{
			RefreshSpeakerLibrary(true);
		}

		private void StatusLibrary_RowDeleted(Object sender, DataRowChangeEventArgs e)
		{
			RefreshSpeakerLibrary(true);
		}

		/// <summary>
		/// Used for MEF composition. It reads the plugin Guid from PresetManagerPlugin's
		/// PluginInformationAttribute and takes the audio system from the host.
		/// </summary>
		[ImportingConstructor]
		public PresetManagerFeature(IAudioPluginHost host, Armonia.UI.Shell.IShell shell) : this(AttributeExtensions.GetAttributeValue<PluginInformationAttribute, Guid>(typeof(PresetManagerPlugin), x => x.Guid), host.AudioSystem) { }

		/// <summary>
		/// The dictionaries and their handlers must exist before any family is added. Adding a
		/// family runs m_DeviceFamilies_OnElementAdded, which fills them and may set
		/// SelectedFamily.
		/// </summary>
		internal PresetManagerFeature(Guid guid, AudioSystem audioSystem) : base(guid, false)
		{
			this.m_isActionsCacheInvalid = new ThreadSafe<Boolean>(true);
			this.m_source = new ObservableDictionary<Int32, SourceOrDestination>();
			this.m_source.CollectionChanged += this.m_Source_CollectionChanged;
			this.m_destination = new ObservableDictionary<Int32, SourceOrDestination>();
			this.m_destination.CollectionChanged += this.m_Destination_CollectionChanged;
			this.m_sources = new ObservableDictionary<Int32, IEnumerable<SourceOrDestination>>();
			this.m_sources.CollectionChanged += this.m_Sources_CollectionChanged;
			this.m_destinations = new ObservableDictionary<Int32, IEnumerable<SourceOrDestination>>();
			this.m_destinations.CollectionChanged += this.m_Destinations_CollectionChanged;
			this.m_deviceFamilies = new ObservableDictionary<Int32, IDeviceFamily>();
			this.m_deviceFamilies.CollectionChanged += this.m_deviceFamilies_CollectionChanged;
			this.m_featureables = new ObservableDictionary<Int32, SimpleObservableCollection<IFeatureable>>();
			this.m_featureables.CollectionChanged += this.m_Featureables_CollectionChanged;
			this.m_readOnlyFeatureables = new ObservableDictionary<Int32, SimpleReadOnlyObservableCollection<IFeatureable>>();
			this.m_readOnlyFeatureables.CollectionChanged += this.m_ReadOnlyFeatureables_CollectionChanged;
			this.m_presetsList = new ObservableDictionary<Int32, SimpleObservableCollection<PresetEntry>>();
			this.m_presetsList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.m_PresetsList_CollectionChanged);
			this.m_readOnlyPresetsList = new ObservableDictionary<Int32, SimpleReadOnlyObservableCollection<PresetEntry>>();
			this.m_readOnlyPresetsList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.m_ReadOnlyPresetsList_CollectionChanged);
			// Default export folder, inside the user's Documents folder.
			this.m_downloadPath = Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Exported Audio Presets");
			this.m_listLastImportSource = String.Empty;
			this.m_minPassword = 1d;
			this.m_password = 1d;
			this.m_newPassword = 1d;
			this.m_lockPresetsNumber = 1d;
			this.Action = PresetsActions.Restore;
			SpeakersLibrary = new DataTable();
			WaysNumberFilter = 0;
			// The option index equals the filter value: index 0 is "Any" and index n means n ways,
			// giving "Any", "1" through "8".
			WaysNumberFilterOptions = new List<String> { "Any" };
			for (int i = 0; i < MAX_SUPPORTED_DEVICE_WAYS; i++)
			{
				WaysNumberFilterOptions.Add((i + 1).ToString());
			}

			this.AudioSystem = audioSystem;
			// Entities and models that appear later go through these handlers; models that already
			// exist are handled by the loop below.
			this.AudioSystem.EntityAdded += this.OnEntityAdded;
			this.AudioSystem.EntityRemoved += this.OnEntityRemoved;
			this.AudioSystem.ModelManager.ModelAdded += this.ModelManager_ModelAdded;
			this.AudioSystem.ModelManager.ModelRemoved += this.ModelManager_ModelRemoved;

			// AddIfNotExist keeps one family entry even when several models share a family ID.
			foreach (var model in this.AudioSystem.ModelManager.GetModels().Where(this.isPresetManagerable))
			{
				this.m_deviceFamilies.AddIfNotExist(model.DeviceFamily.ID, model.DeviceFamily);
			}

			// The first family added has already become SelectedFamily in
			// m_DeviceFamilies_OnElementAdded; this line switches to the one with the lowest
			// OrderPosition. Example: family A (order 2) seeded before B (order 1) is selected
			// first, then replaced by B because the IDs differ.
			if (this.m_deviceFamilies.Count > 0)
			{
				SelectedFamily = this.DeviceFamiliesSorted.First();
			}
		}

		public AudioSystem AudioSystem { get; private set; }

		public SimpleReadOnlyObservableCollection<IFeatureable> Featureables
		{
			get
			{
				// With no family selected, there is nothing to show; otherwise returns the
				// read-only view stored for the selected family ID.
				if (this.SelectedFamily == null) return null;
				return this.m_readOnlyFeatureables[this.SelectedFamily.ID];
			}
		}

		public SimpleReadOnlyObservableCollection<PresetEntry> PresetsListRO
		{
			get
			{
				if (this.SelectedFamily == null) return null;
				return this.m_readOnlyPresetsList[this.SelectedFamily.ID];
			}
		}

		public SimpleObservableCollection<PresetEntry> PresetsList
		{
			get
			{
				if (this.SelectedFamily == null) return null;
				return this.m_presetsList[this.SelectedFamily.ID];
			}
		}

		public Double Password
		{
			get
			{
				return this.m_password;
			}

			set
			{

				// Clamps before comparing, so setting 0 with MinPassword 1 stores 1 and a repeated
				// clamped value does not notify. The cache is invalidated because Password is
				// built into the unlock and relock actions.
				if (value < this.m_minPassword) value = this.m_minPassword;
				if (value.Equals(this.m_password)) return;
				this.m_password = value;
				this.OnPropertyChanged(nameof(this.Password));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		public Double MinPassword
		{
			get
			{
				return this.m_minPassword;
			}

			set
			{
				// Changing the minimum leaves the stored Password and NewPassword as they are.
				// They are clamped at their next set, and again when
				// GetPresetManageableMacroActions builds its password strings.
				if (value == this.m_minPassword) return;
				this.m_minPassword = value;
				this.OnPropertyChanged(nameof(this.MinPassword));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		public Double NewPassword
		{
			get
			{

				return this.m_newPassword;
			}

			set
			{
				// Same clamp as Password. NewPassword is the value sent by the Change action and
				// by slot-locking commands.
				if (value < this.m_minPassword) value = this.m_minPassword;
				if (value.Equals(this.m_newPassword)) return;
				this.m_newPassword = value;
				this.OnPropertyChanged(nameof(this.NewPassword));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		public Double LockPresetsNumber
		{
			get
			{
				return this.m_lockPresetsNumber;
			}

			set
			{
				// No clamp here. The value is later cast to Byte for the Change action's
				// SetLockStatusMacroAction.
				if (value == this.m_lockPresetsNumber) return;
				this.m_lockPresetsNumber = value;
				this.OnPropertyChanged(nameof(this.LockPresetsNumber));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		/// <summary>
		/// Chooses the steps after the transfer to an external device: Restore relocks with
		/// Password, and Change changes the password to NewPassword and locks. Any other value adds
		/// nothing.
		/// </summary>
		public PresetsActions Action { get; set; }

		public PresetSlotLockingMode LockingMode { get; set; }

		public String DownloadPath
		{
			get
			{
				return this.m_downloadPath;
			}

			set
			{
				// The cache is invalidated because import actions embed this folder when the list
				// file is written.
				if (String.Equals(this.m_downloadPath, value)) return;
				this.m_downloadPath = value;
				this.OnPropertyChanged(nameof(this.DownloadPath));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		public SourceOrDestination Source
		{
			get
			{
				if (this.SelectedFamily != null) return this.m_source[this.SelectedFamily.ID];
				return null;
			}

			set
			{
				// Ignores null and unchanged values, and needs a selected family. A change
				// rebuilds Destinations from the new source first, then fills the preset list for
				// the family.
				if (value == null || Object.Equals(this.m_source[this.SelectedFamily.ID], value)) return;
				this.m_source[this.SelectedFamily.ID] = value;
				this.OnPropertyChanged(nameof(this.Source));
				this.m_isActionsCacheInvalid.Value = true;
				this.InitializeDestinations();
				this.InitializePresetsList();
			}
		}

		public String ListLastImportSource
		{
			get
			{
				// The getter creates an empty entry for a family on first read, so reading it has
				// that side effect.
				if (!m_dictionaryImportSources.ContainsKey(this.SelectedFamily.ID)) m_dictionaryImportSources.Add(this.SelectedFamily.ID, String.Empty);

				return m_dictionaryImportSources[this.SelectedFamily.ID];
			}

			set
			{
				// The first set for a family stores the value as given, even null, and notifies.
				// Later sets ignore null or an equal value.
				if (!m_dictionaryImportSources.ContainsKey(this.SelectedFamily.ID)) m_dictionaryImportSources.Add(this.SelectedFamily.ID, value);
				else
				{
					if (value == null || Object.Equals(m_dictionaryImportSources[SelectedFamily.ID], value)) return;
					m_dictionaryImportSources[this.SelectedFamily.ID] = value;
				}
				OnPropertyChanged(nameof(this.ListLastImportSource));
			}
		}

		public SourceOrDestination Destination
		{
			get
			{
				if (this.SelectedFamily != null) return this.m_destination[this.SelectedFamily.ID];
				return null;
			}

			set
			{
				// Same rules as Source, but choosing a destination does not rebuild any other
				// list.
				if (value == null || Object.Equals(this.m_destination[this.SelectedFamily.ID], value)) return;
				this.m_destination[this.SelectedFamily.ID] = value;
				this.OnPropertyChanged(nameof(this.Destination));
				this.m_isActionsCacheInvalid.Value = true;
			}
		}

		public ObservableDictionary<Int32, IDeviceFamily> DeviceFamilies
		{
			get
			{
				return this.m_deviceFamilies;
			}
		}

		public IEnumerable<IDeviceFamily> DeviceFamiliesSorted
		{
			get
			{
				// OrderBy is a stable sort, so families with equal OrderPosition keep the order
				// that ToSortedList gives.
				return this.m_deviceFamilies.Values.ToSortedList().OrderBy(df => df.OrderPosition);
			}
		}

		public IDeviceFamily SelectedFamily
		{
			get
			{
				return this.m_selectedFamily;
			}

			set
			{
				// Acts only on the first assignment or when the ID differs. With a family already
				// selected, a null value throws on value.ID.
				if (this.m_selectedFamily == null || this.m_selectedFamily.ID != value.ID)
				{
					this.m_selectedFamily = value;

					// Sources must be built before the notifications below, so that bindings
					// reading Featureables, PresetsList or ListLastImportSource see the new
					// family's Source.
					this.InitializeSources();
					this.raiseOnPropertyChangedSelectedFamily();


					this.OnPropertyChanged(nameof(this.Featureables));
					this.OnPropertyChanged(nameof(this.PresetsList));
					this.OnPropertyChanged(nameof(this.PresetsListRO));
					this.OnPropertyChanged(nameof(this.ListLastImportSource));
				}
			}
		}

		public IEnumerable<SourceOrDestination> Sources
		{
			get
			{
				// Returns null when the family has no entry yet, and InitializeSources uses that
				// null to know it must build the pages.
				if (this.SelectedFamily != null && this.m_sources != null && this.m_sources.ContainsKey(this.SelectedFamily.ID))
				{
					return this.m_sources[this.SelectedFamily.ID];
				}
				else
				{
					return null;
				}
			}

			set
			{
				this.m_sources[this.SelectedFamily.ID] = value;
				this.OnPropertyChanged(nameof(this.Sources));

				// Selects the first page as Source. That cascades into Destinations and the preset
				// list, while a null pick is ignored by the Source setter.
				this.Source = this.Sources.Any() ? this.Sources.First() : null;
			}
		}

		public IEnumerable<SourceOrDestination> Destinations
		{
			get
			{
				if (this.SelectedFamily != null && this.m_destinations != null && this.m_destinations.ContainsKey(this.SelectedFamily.ID))
				{
					return this.m_destinations[this.SelectedFamily.ID];
				}
				else
				{
					return null;
				}
			}

			set
			{
				this.m_destinations[this.SelectedFamily.ID] = value;
				this.OnPropertyChanged(nameof(this.Destinations));

				// Selects the first available destination in the same way.
				this.Destination = this.Destinations.Any() ? this.Destinations.First() : null;
			}
		}


		public DataTable SpeakersLibrary { get; private set; }

		/// <summary>
		/// Public entry point for rebuilding the table. Without force, it rebuilds only when the
		/// manufacturer has changed.
		/// </summary>
		public void RefreshSpeakerLibrary(Boolean force = false) { SetSpeakerLibrary(force); }

		private void SetSpeakerLibrary(Boolean force = false)
		{
			// The table is rebuilt only when the manufacturer changes, unless force is set.
			// Library change events call with force, so the table is rebuilt on every library
			// change.
			if (SelectedFamily.ManufacturerId == m_lastManufacturerId && !force) return;

			m_lastManufacturerId = SelectedFamily.ManufacturerId;
			var provideSpeakerPresetLibrary = IoC.Get<IProvideStatusLibrary>();
			DataTable status = provideSpeakerPresetLibrary.SafeCopyStatusLibrary();

			//Filter by Selected Family 
			var rows = status.AsEnumerable().Where(row => row["ManufacturerId"].ToString() == SelectedFamily.ManufacturerId && (Int32)row["WaysNum"] <= MAX_SUPPORTED_DEVICE_WAYS);
			if (rows.Any())
			{
				status = rows.CopyToDataTable();
			}
			else
			{
				status.Clear();
			}

			// The three flag columns default to false. GetSpeakerPresetMangeableMacroActions skips
			// rows where none of them is set.
			var uploadColumn = new DataColumn("Upload", typeof(Boolean)) { DefaultValue = false };
			status.Columns.Add(uploadColumn);

			var overrideColumn = new DataColumn("Override", typeof(Boolean)) { DefaultValue = false };
			status.Columns.Add(overrideColumn);

			var lockColumn = new DataColumn("Lock", typeof(Boolean)) { DefaultValue = false };
			status.Columns.Add(lockColumn);

			SpeakersLibrary = status;

			// Marks the library as built, so later SupportSpeakerPreset changes do not rerun the
			// subscription.
			m_updated = true;

			OnPropertyChanged(nameof(SpeakersLibrary));
		}

		public void ResetFilters()
		{
			BrandFilter = String.Empty;
			ModelFilter = String.Empty;
			FamilyFilter = String.Empty;
			// Zero is the index of the "Any" entry in WaysNumberFilterOptions.
			WaysNumberFilter = 0; // "Any"
		}

		/// <summary>
		/// The filter fields start as empty strings because each setter calls Equals on the current
		/// value.
		/// </summary>
		private String m_brandFilter = String.Empty;
		public String BrandFilter
		{
			get => m_brandFilter; set
			{
				if (m_brandFilter.Equals(value)) return;
				m_brandFilter = value;
				OnPropertyChanged(nameof(BrandFilter));

			}
		}

		private String m_familyFilter = String.Empty;
		public String FamilyFilter
		{
			get => m_familyFilter; set
			{
				if (m_familyFilter.Equals(value)) return;
				m_familyFilter = value;
				OnPropertyChanged(nameof(FamilyFilter));

			}
		}

		private String m_modelFilter = String.Empty;
		public String ModelFilter
		{
			get => m_modelFilter; set
			{
				if (m_modelFilter.Equals(value)) return;
				m_modelFilter = value;
				OnPropertyChanged(nameof(ModelFilter));

			}
		}

		private String m_applicationFilter = String.Empty;
		public String ApplicationFilter
		{
			get => m_applicationFilter; set
			{
				if (m_applicationFilter.Equals(value)) return;
				m_applicationFilter = value;
				OnPropertyChanged(nameof(ApplicationFilter));

			}
		}

		/// <summary>
		/// Index into WaysNumberFilterOptions, where 0 means any number of ways.
		/// </summary>
		public Int32 WaysNumberFilter
		{
			get => m_waysNumberFilter; set
			{
				if (m_waysNumberFilter == value) return;
				m_waysNumberFilter = value;
				OnPropertyChanged(nameof(WaysNumberFilter));
			}
		}

		public List<String> WaysNumberFilterOptions { get; set; }

		/// <summary>
		/// Password that speaker-preset lock commands set on uploaded presets with Lock checked.
		/// </summary>
		public Double SpPassword
		{
			get => m_spPassword; set
			{
				if (m_spPassword == value) return;
				m_spPassword = value;
				OnPropertyChanged(nameof(SpPassword));
			}
		}


		/// <summary>
		/// Password checked against locked speaker presets before they are deleted or overwritten.
		/// </summary>
		public Double SpUnlockPassword
		{
			get => m_spUnlockPassword; set
			{
				if (m_spUnlockPassword == value) return;
				m_spUnlockPassword = value;
				OnPropertyChanged(nameof(SpUnlockPassword));
			}
		}


		/// <summary>
		/// When true, every on-board speaker preset gets a delete action and the per-row Override
		/// deletes are skipped.
		/// </summary>
		public Boolean SpDeleteAll
		{
			get => m_spDeleteAll; set
			{
				if (m_spDeleteAll == value) return;
				m_spDeleteAll = value;
				OnPropertyChanged(nameof(SpDeleteAll));

			}
		}

		public Int32 SpSelectedPresets
		{
			get => m_spSelectedPresets; set
			{
				if (m_spSelectedPresets == value) return;
				m_spSelectedPresets = value;
				OnPropertyChanged(nameof(SpSelectedPresets));
			}
		}

		/// <summary>
		/// Both speaker passwords start at 1, like the slot passwords set in the constructor.
		/// </summary>
		private Double m_spPassword = 1;
		private Double m_spUnlockPassword = 1;

		/// <summary>
		/// A family is removed only when no remaining manageable model shares its ID. Example: with
		/// two models of family 7, removing one keeps the family.
		/// </summary>
		private void ModelManager_ModelRemoved(Object sender, EntityModelRemovedEventArgs e)
		{
			var model = e.Model;
			if (!this.isPresetManagerable(model)) return;

			if (this.AudioSystem.ModelManager.GetModels().Where(this.isPresetManagerable).Any(x => x.DeviceFamily.ID == model.DeviceFamily.ID)) return;
			this.m_deviceFamilies.Remove(model.DeviceFamily.ID);
		}

		/// <summary>
		/// A model qualifies only when it is remoteable, its family implements
		/// ISupportPresetManager, it has at least one memory slot and every slot holds a nonzero
		/// number of presets.
		/// </summary>
		private Boolean isPresetManagerable(IEntityModel model)
		{
			if (!(model is IRemoteableEntityModel)) return false;
			var deviceFamily = model.DeviceFamily;
			if (!(deviceFamily is ISupportPresetManager)) return false;
			if (deviceFamily.MemorySlots.Length == 0) return false;
			return deviceFamily.MemorySlots.All(x => x.NumberOfPresets != 0);
		}

		private void ModelManager_ModelAdded(Object sender, EntityModelAddedEventArgs e)
		{
			var model = e.Model;
			if (!this.isPresetManagerable(model)) return;
			this.m_deviceFamilies.AddIfNotExist(model.DeviceFamily.ID, model.DeviceFamily);
		}

		/// <summary>
		/// Add creates the per-family entries for each new pair and Remove drops them; other
		/// actions such as Reset are not handled.
		/// </summary>
		private void m_deviceFamilies_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						foreach (var item in e.NewItems.OfType<KeyValuePair<Int32, IDeviceFamily>>())
						{
							this.m_DeviceFamilies_OnElementAdded(item);
						}
						break;
					}
				case NotifyCollectionChangedAction.Remove:
					{
						if (e.OldItems == null) break;
						foreach (var item in e.OldItems.OfType<KeyValuePair<Int32, IDeviceFamily>>())
						{
							this.m_DeviceFamilies_OnElementRemoved(item.Value);
						}
						break;
					}
			}
		}

		/// <summary>
		/// These handlers fire when an outer per-family dictionary changes. Each re-raises the
		/// matching selected-family property so bindings reread it.
		/// </summary>
		private void m_ReadOnlyPresetsList_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.PresetsListRO));
		}

		private void m_PresetsList_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.PresetsList));
		}

		private void m_ReadOnlyFeatureables_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Featureables));
		}

		private void m_Featureables_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Featureables));
		}

		private void m_Destinations_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Destinations));
		}

		private void m_Sources_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Sources));
		}

		private void m_Destination_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Destination));
		}

		private void m_Source_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Source));
		}

		/// <summary>
		/// Drops the device and preset lists. The m_source, m_destination, m_sources and
		/// import-source entries for that ID are kept.
		/// </summary>
		private void m_DeviceFamilies_OnElementRemoved(IDeviceFamily element)
		{
			this.m_featureables.Remove(element.ID);
			this.m_readOnlyFeatureables.Remove(element.ID);
			this.m_presetsList.Remove(element.ID);
			this.m_readOnlyPresetsList.Remove(element.ID);
		}

		private void m_DeviceFamilies_OnElementAdded(KeyValuePair<Int32, IDeviceFamily> pAddEventArgs)
		{
			// Each inner collection gets a handler that re-raises the matching property, so edits
			// inside a family's list reach the bindings.
			this.m_featureables.AddIfNotExist(pAddEventArgs.Value.ID, new SimpleObservableCollection<IFeatureable>());
			this.m_featureables[pAddEventArgs.Value.ID].CollectionChanged += this.m_Featurables_Inner_CollectionChanged;
			// The read-only view wraps the same list object, so it shows its adds and removes.
			this.m_readOnlyFeatureables.AddIfNotExist(pAddEventArgs.Value.ID, this.m_featureables[pAddEventArgs.Value.ID].AsReadOnlyObservable());
			this.m_readOnlyFeatureables[pAddEventArgs.Value.ID].CollectionChanged += this.m_ReadOnlyFeaturables_Inner_CollectionChanged;
			this.m_presetsList.AddIfNotExist(pAddEventArgs.Value.ID, new SimpleObservableCollection<PresetEntry>());
			this.m_presetsList[pAddEventArgs.Value.ID].CollectionChanged += this.m_PresetsList_Inner_CollectionChanged;
			this.m_readOnlyPresetsList.AddIfNotExist(pAddEventArgs.Value.ID, new SimpleReadOnlyObservableCollection<PresetEntry>(this.m_presetsList[pAddEventArgs.Value.ID]));
			this.m_readOnlyPresetsList[pAddEventArgs.Value.ID].CollectionChanged += this.m_ReadOnlyPresetsList_Inner_CollectionChanged;
			// Source and destination start as null and are filled once Sources and Destinations
			// are built for the family.
			this.m_source.AddIfNotExist(pAddEventArgs.Value.ID, default(SourceOrDestination));
			this.m_destination.AddIfNotExist(pAddEventArgs.Value.ID, default(SourceOrDestination));
			// The first family added becomes the selection, which runs InitializeSources for it.
			if (this.SelectedFamily == null) this.SelectedFamily = pAddEventArgs.Value;
		}

		/// <summary>
		/// These fire on changes inside a single family's collection, as opposed to the outer
		/// dictionaries above.
		/// </summary>
		private void m_ReadOnlyPresetsList_Inner_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.PresetsListRO));
		}

		private void m_PresetsList_Inner_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.PresetsList));
		}

		private void m_ReadOnlyFeaturables_Inner_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Featureables));
		}

		private void m_Featurables_Inner_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged(nameof(this.Featureables));
		}

		public void InitializePresetsList()
		{
			// Removing the handler here and adding it back in finally leaves exactly one
			// subscription, however often this runs.
			this.m_presetsList.CollectionChanged -= this.OnPresetsListCollectionChanged;

			try
			{
				// Blank entries are created only while the family's list is empty, one per
				// GetMaxNumberOfPresets. Later calls keep the existing entries and only notify.
				if (this.SelectedFamily != null && Source != null && this.m_presetsList[this.SelectedFamily.ID].Count == 0)
				{
					var count = this.m_selectedFamily.GetMaxNumberOfPresets();

					for (Int32 i = 0; i < count; ++i)
					{
						var entry = new PresetEntry() { DeviceFamilyId = this.m_selectedFamily.ID };
						this.m_presetsList[this.SelectedFamily.ID].Add(entry);
						// Any edit to an entry invalidates the action cache, since the export and
						// upload actions are built from entry state.
						entry.PropertyChanged += this.OnPresetEntryPropertyChanged;
					}
				}

				this.OnPropertyChanged(nameof(this.PresetsList));
				this.OnPropertyChanged(nameof(this.PresetsListRO));
			}
			finally
			{
				this.m_presetsList.CollectionChanged += this.OnPresetsListCollectionChanged;
				// Recomputed here as well, so the speaker library wiring also runs on this path.
				this.SupportSpeakerPreset = this.SelectedFamily is Common.Interfaces.ISupportSpeakerPresetManagement;
			}
		}


		private void InitializeSources()
		{
			// Pages are built once per family. On later selections the stored pages are reused and
			// only announced.
			if (this.Sources == null || !this.Sources.Any())
			{
				var memorySlots = new List<SourceOrDestination>();
				foreach (var ms in this.SelectedFamily.MemorySlots)
				{
					// Each slot is split into pages of 50 presets; the Decimal division keeps the
					// last partial page. Example: 120 presets gives Ceiling(2.4) = 3 pages at
					// offsets 0, 50 and 100, described with suffixes 0, 1 and 2. A slot with 50 or
					// fewer presets gives one page with its plain description.
					for (var i = 0; i < Math.Ceiling(ms.NumberOfPresets / (Decimal)50); i++)
						memorySlots.Add(new SourceOrDestination { Offset = (i * 50), Description = ms.Description + (ms.NumberOfPresets > 50 ? i.ToString() : ""), MemorySlot = ms, allAvailableSlots = memorySlots });

				}

				// A deferred Where over the full page list, which is also given to each page as
				// allAvailableSlots. Only pages of Write or ReadWrite slots are offered as
				// sources.
				this.Sources = memorySlots.Where(s => s.MemorySlot.MemoryAccess == MemoryAccessEnum.Write || s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadWrite);
			}
			else
			{
				// The stored pages and selections belong to the new family, so re-raising the four
				// properties lets bindings read them.
				this.OnPropertyChanged(nameof(this.Source));
				this.OnPropertyChanged(nameof(this.Sources));
				this.OnPropertyChanged(nameof(this.Destination));
				this.OnPropertyChanged(nameof(this.Destinations));
			}
		}

		private void InitializeDestinations()
		{
			// Destinations come from the selected source page, so they change whenever Source
			// changes.
			this.Destinations = this.Source == null ? null : this.Source.getAvailableDestinations();
		}

		/// <summary>
		/// Fires on changes to the outer preset-list dictionary and marks the cached actions stale.
		/// </summary>
		private void OnPresetsListCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			this.m_isActionsCacheInvalid.Value = true;
		}

		private void OnPresetEntryPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			this.m_isActionsCacheInvalid.Value = true;
		}

		/// <summary>
		/// The status table comes from IoC and outlives this pane. Its events would keep this
		/// instance reachable and keep calling the refresh handlers, so they are detached here.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{

			var provideSpeakerPresetLibrary = IoC.Get<IProvideStatusLibrary>();

			if (provideSpeakerPresetLibrary != null && provideSpeakerPresetLibrary.StatusLibrary != null)
			{
				provideSpeakerPresetLibrary.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
				provideSpeakerPresetLibrary.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
				provideSpeakerPresetLibrary.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;

			}

			base.Dispose(disposing);
		}

		private void OnEntityAdded(Object sender, EntityAddedEventArgs args)
		{
			// Only devices whose family is tracked, and that are IFeatureable, are listed. The
			// list object itself is locked, as in OnEntityRemoved, so an add and a remove never
			// run at the same time.
			if (this.m_featureables.ContainsKey(args.Entity.Model.DeviceFamily.ID))
			{
				if (args.Entity is IFeatureable featureable)
				{
					var list = this.m_featureables[args.Entity.Model.DeviceFamily.ID];
					lock (list)
					{
						list.Add(featureable);
					}
				}
			}
		}

		private void OnEntityRemoved(Object sender, EntityRemovedEventArgs args)
		{
			if (this.m_featureables.TryGetValue(args.Entity.Model.DeviceFamily.ID, out SimpleObservableCollection<IFeatureable> list))
			{
				if (args.Entity is IFeatureable featureable)
				{
					lock (list)
					{
						list.Remove(featureable);
					}
				}
			}
		}

		protected virtual void OnPropertyChanged(String propertyName)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Resets every entry of the selected family, makes each inactive and clears the family's
		/// last import source.
		/// </summary>
		public void ResetList()
		{
			foreach (var item in this.PresetsList)
			{
				item.Reset();
				item.IsActive = false;
			}

			this.ListLastImportSource = String.Empty;
		}

		public delegate void OnWrongUnlockingPasswordEventDelegate(IFeatureable device, String id = "0");

		public delegate void OnErrorOccurredEventDelegate(String message, IFeatureable device);

		private void EnsureMacroActions()
		{
			// The flag is checked only after taking the write token, so two concurrent callers
			// build the cache once. The second caller sees false and returns.
			using (WriteLockToken token = this.m_isActionsCacheInvalid.Lock.CreateWriteToken())
			{
				token.Acquire();
				if (!this.m_isActionsCacheInvalid.Value) return;
				// Built from the selected family's current source and destination. ToArray runs
				// the lazy builders now, so the password and Action values are read at this point.
				this.m_actionsCache = this.CreateActions(this.m_source[this.SelectedFamily.ID], this.m_destination[this.SelectedFamily.ID]).ToArray();
				this.m_isActionsCacheInvalid.Value = false;
			}
		}

		/// <summary>
		/// A File source means an export of the preset entries to the destination; a File
		/// destination means an import into the download folder. The source is tested first, and
		/// any other pair becomes a slot-to-slot move.
		/// </summary>
		private IEnumerable<MacroAction> CreateActions(SourceOrDestination source, SourceOrDestination destination)
		{
			if (source.MemorySlot.MemoryType == MemoryTypeEnum.File)
			{
				return this.CreateExportActions(this.m_presetsList[this.SelectedFamily.ID].ToArray(), destination.MemorySlot.MemoryType, destination.Offset);
			}
			if (destination.MemorySlot.MemoryType == MemoryTypeEnum.File)
			{
				return this.CreateImportActions(source.MemorySlot.MemoryType, source.Offset, this.m_downloadPath);
			}
			return this.CreateMoveActions(source.MemorySlot.MemoryType, source.Offset, destination.MemorySlot.MemoryType, destination.Offset);
		}

		private IEnumerable<MacroAction> CreateExportActions(PresetEntry[] entries, MemoryTypeEnum destination, Int32 destinationSlot)
		{
			// The destination's available presets are read first. For an external device, the lock
			// status is read and the slots are unlocked with Password before any write.
			yield return new Actions.GetAvailablePresetsActionMacro(new Common.Commands.KFRONT.GetAvailablePresets(destination), destination, Actions._Helper.IsKAmplifier);
			if (destination == MemoryTypeEnum.ExternalDevice)
			{
				yield return new Actions.GetLockStatusMacroAction();
				yield return new Actions.SetLockStatusMacroAction(0x00, 0x00, ((Int32)this.Password));
			}

			// Entry i goes to the page offset plus i. Example: with offset 50, entry 3 is erased
			// or uploaded at slot 53, and the slot is cast to Byte in the actions.
			for (Int32 i = 0; i < entries.Length; i++)
			{
				var entry = entries[i];

				// Solamente se cargan o borran los presets que están activos.
				if (!entry.IsActive) continue;

				if (entry.IsEmpty)
				{

					foreach (var item in PresetManagerFeature.CreateEraseActions(destination, destinationSlot + i))
					{
						yield return item;
					}

					continue;
				}

				foreach (var item in this.CreateUploadActions(entry, destination, destinationSlot + i))
				{
					yield return item;
				}
			}
			// Relocking or a password change happens only after writes to an external device.
			if (destination != MemoryTypeEnum.ExternalDevice) yield break;
			switch (this.Action)
			{
				case PresetsActions.Restore:
					{
						// Restore relocks with the same Password. Change first changes Password to
						// NewPassword, then locks with NewPassword and LockPresetsNumber cast to
						// Byte.
						yield return new Actions.SetLockStatusMacroAction(((Int32)this.Password));
						yield break;
					}
				case PresetsActions.Change:
					{

						yield return new Actions.ChangePasswordPresetMacroAction(((Int32)this.Password), (Int32)NewPassword);
						yield return new Actions.SetLockStatusMacroAction(1, (Byte)this.LockPresetsNumber, ((Int32)this.NewPassword));
						yield break;
					}
				default:
					{
						yield break;
					}

			}
		}

		/// <summary>
		/// Erasing a slot takes one action, with the slot cast to Byte.
		/// </summary>
		private static IEnumerable<MacroAction> CreateEraseActions(MemoryTypeEnum storage, Int32 slot)
		{
			yield return new Actions.ErasePresetMacroAction(storage, ((Byte)slot));
		}

		private static IEnumerable<MacroAction> CreatePresetsFileActions(String folderPath)
		{
			yield return new Actions.CreatePresetsListFileMacroAction(folderPath, true);
		}

		/// <summary>
		/// K families list presets with the KFRONT command and DSP4-based families with
		/// GetPresetList; other families get no listing step. The download count comes from the
		/// selected source's whole memory slot, not the 50-preset page.
		/// </summary>
		private IEnumerable<MacroAction> CreateImportActions(MemoryTypeEnum source, Int32 sourceOffset, String folderPath)
		{
			if (this.SelectedFamily is KModelFamily)
			{
				yield return new Actions.GetAvailablePresetsActionMacro(new Common.Commands.KFRONT.GetAvailablePresets(source), source, Actions._Helper.IsKAmplifier);
			}
			else if (DeviceFamilyHelper.IsDsp4BasedDeviceFamily(this.SelectedFamily))
			{
				yield return new Actions.GetAvailablePresetsActionMacro(new Common.DSP4.Commands.GetPresetList(), source, Actions._Helper.IsDsp4);
			}

			// Example: a source page at offset 0 of a 120-preset slot downloads slots 0 through
			// 119, and then the list file is written to folderPath.
			for (var j = 0; j < this.m_source[this.SelectedFamily.ID].MemorySlot.NumberOfPresets; j++)
			{
				foreach (var item in this.CreateDownloadActions(source, sourceOffset + j))
				{

					yield return item;
				}
			}


			foreach (var item in CreatePresetsFileActions(folderPath))
			{
				yield return item;
			}
		}

		/// <summary>
		/// Uses the same family-specific listing step as an import, then unlocks an external
		/// destination with Password before copying.
		/// </summary>
		private IEnumerable<MacroAction> CreateMoveActions(MemoryTypeEnum source, Int32 sourceOffset, MemoryTypeEnum destination, Int32 destinationOffset)
		{
			if (this.SelectedFamily is KModelFamily)
			{
				yield return new Actions.GetAvailablePresetsActionMacro(new Common.Commands.KFRONT.GetAvailablePresets(source), source, Actions._Helper.IsKAmplifier);
			}
			else if (DeviceFamilyHelper.IsDsp4BasedDeviceFamily(this.SelectedFamily))
			{
				yield return new Actions.GetAvailablePresetsActionMacro(new Common.DSP4.Commands.GetPresetList(), source, Actions._Helper.IsDsp4);
			}

			if (destination == MemoryTypeEnum.ExternalDevice)
			{
				yield return new Actions.GetLockStatusMacroAction();
				yield return new Actions.SetLockStatusMacroAction(0x00, 0x00, ((Int32)this.Password));
			}

			// A move always copies one full page of 50. Example: source offset 50 to destination
			// offset 0 copies slots 50–99 into slots 0–49.
			for (var i = 0; i < 50; i++)
			{
				foreach (var item in CreateCopyActions(source, sourceOffset + i, destination, destinationOffset + i))
				{

					yield return item;
				}
			}
			if (destination != MemoryTypeEnum.ExternalDevice) yield break;
			switch (this.Action)
			{
				case PresetsActions.Restore:
					{
						yield return new Actions.SetLockStatusMacroAction(((Int32)this.Password));
						yield break;
					}
				case PresetsActions.Change:
					{

						yield return new Actions.ChangePasswordPresetMacroAction(((Int32)this.Password), (Int32)NewPassword);
						yield return new Actions.SetLockStatusMacroAction(1, (Byte)this.LockPresetsNumber, ((Int32)this.NewPassword));
						yield break;
					}
				default:
					{
						yield break;
					}

			}
		}

		private IEnumerable<MacroAction> CreateCopyActions(MemoryTypeEnum source, Int32 sourceSlot, MemoryTypeEnum destination, Int32 destinationSlot)
		{
			// The name read and the load carry skip checks, so slots that are not available on the
			// source are skipped rather than copied. Each copied preset is validated, then stored
			// at the destination slot.
			yield return new Actions.GetPresetNameMacroAction(new Common.Commands.KFRONT.GetPresetName(source, (Byte)sourceSlot), source, ((Byte)sourceSlot), Actions._Helper.IsKAmplifier, (MacroActionArgs actionArgs, out Boolean skip) => Actions._Helper.CanExecuteIfPresetIsAvailable(actionArgs, ((Byte)sourceSlot), out skip));
			yield return new Actions.LoadPresetMacroAction(new Common.Commands.KFRONT.LoadPreset(source, ((Byte)sourceSlot)), source, ((Byte)sourceSlot), Actions._Helper.IsKAmplifier, (MacroActionArgs actionArgs, out Boolean skip) => Actions._Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, ((Byte)sourceSlot), out skip), true);
			yield return new Features.PresetManager.Actions.ValidatePresetMacroAction(false);
			yield return new Features.PresetManager.Actions.StorePresetMacroAction(destination, ((Byte)destinationSlot));
		}

		private IEnumerable<MacroAction> CreateUploadActions(PresetEntry entry, MemoryTypeEnum destination, Int32 destinationSlot)
		{
			// An upload sets the device status from the entry, validates it and stores it under
			// the entry's name.
			yield return new Features.PresetManager.Actions.SetStatusMacroAction(entry.Name, entry.Status, Actions._Helper.IsKAmplifier);
			yield return new Features.PresetManager.Actions.ValidatePresetMacroAction(true);
			yield return new Features.PresetManager.Actions.StorePresetMacroAction(destination, ((Byte)destinationSlot), entry.Name);
		}

		private IEnumerable<MacroAction> CreateDownloadActions(MemoryTypeEnum source, Int32 sourceSlot)
		{

			// K families read the preset name before loading and the base values after it;
			// DSP4-based families add a LoadPresetAndReadValues step that always runs. Every
			// branch ends with an export.
			if (this.SelectedFamily is KModelFamily)
			{ yield return new Actions.GetPresetNameMacroAction(new Common.Commands.KFRONT.GetPresetName(source, ((Byte)sourceSlot)), source, ((Byte)sourceSlot), Actions._Helper.IsKAmplifier, (MacroActionArgs actionArgs, out Boolean skip) => Actions._Helper.CanExecuteIfPresetIsAvailable(actionArgs, ((Byte)sourceSlot), out skip)); }

			yield return new Actions.LoadPresetMacroAction(new Common.Commands.KFRONT.LoadPreset(source, ((Byte)sourceSlot)), source, ((Byte)sourceSlot), Actions._Helper.IsKAmplifier, (MacroActionArgs actionArgs, out Boolean skip) => Actions._Helper.CanExecuteIfPresetIsAvailableAndNotLastUndefined(actionArgs, ((Byte)sourceSlot), out skip), true);

			if (this.SelectedFamily is KModelFamily)
			{
				yield return new Actions.GetBaseValuesMacroAction(new Common.Commands.KFRONT.GetBaseValues(), Actions._Helper.IsKAmplifier, Actions._Helper.CanExecuteIfLastResultNotUndefined);
			}
			else if (DeviceFamilyHelper.IsDsp4BasedDeviceFamily(this.SelectedFamily))
			{
				yield return new Actions.LoadPresetMacroAction(new Common.DSP4.Commands.LoadPresetAndReadValues((Byte)(sourceSlot + 2), 0), source, ((Byte)sourceSlot), Actions._Helper.IsDsp4, (MacroActionArgs actionArgs, out Boolean skip) => { skip = false; return true; }, true);
			}

			yield return new Actions.ExportPresetMacroAction();
		}

		public void Retry(params IFeatureable[] featurables)
		{
			// A null or empty argument means every device of the selected family. Devices without
			// a proxy feature from PresetManagerFeatureFactory are skipped.
			if (featurables == null || featurables.Length == 0) featurables = this.m_featureables[this.SelectedFamily.ID].ToArray();
			foreach (var item in featurables)
			{
				if (Enumerable.FirstOrDefault(item.Features, f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) is PresetManagerProxyFeature feature) feature.Macro.Retry();
			}
		}

		/// <summary>
		/// Has two independent parts. The download part runs when the source is the external
		/// device, and the upload part when the destination is. Each device module is handled
		/// separately.
		/// </summary>
		private List<MacroAction> GetAdauMacroActions(Boolean[] adauSlotsLockingState, AdauBased adau)
		{
			var list = new List<MacroAction>();

			if (this.m_source[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice)
			{
				// The preset count comes from the first module's first memory slot. Each preset
				// index is read from every module in turn.
				for (int presetIndex = 0; presetIndex < adau.Modules[0].MemorySlots[0].NumberOfPresets; presetIndex++)
				{
					foreach (var module in adau.Modules)
					{
						list.Add(new Actions.GetPresetNameMacroAction(new Common.Adau.Commands.GetCurrentPresetNameCommand((UInt32)module.Index, (Byte)presetIndex), MemoryTypeEnum.ExternalDevice, (Byte)presetIndex,
							Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined));
						// 11872 / 1484 = 8, so each preset is read in 8 chunks of 1484 bytes at
						// addresses 0, 1484, …, 10388, labelled "step 1/8" to "step 8/8". The loop
						// stops when no bytes remain, and Math.Max keeps the label total at least
						// 1.
						Int32 maxNumberOfTransfers = Math.Max(1, 11872 / 1484); //ReadTransferChunk to 1484 so retreaving 11872 bytes (11872/1484)
						Int32 presetBytesToRead = 11872;
						Int32 presetStarsAddress = 0x0;
						Int32 transferStepCompleted = 0;
						while (presetBytesToRead > 0)
						{
							transferStepCompleted++;
							var chunkSize = Math.Min(presetBytesToRead, 1484);
							list.Add(new Actions.GenericMacroAction(new Common.Adau.Commands.GetPresetDataCommand((UInt32)module.Index, (Byte)presetIndex, presetStarsAddress, chunkSize),
								"Preset download (step " + transferStepCompleted.ToString() + "/" + maxNumberOfTransfers.ToString() + ")",
								"Download preset data from " + ((IComponentContainer)module).ContainerName + " slot " + (presetIndex + 1).ToString(), Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined,
								Actions._Helper.HasSucceededIfNotRejected, true, true, -1));

							presetBytesToRead -= chunkSize;
							presetStarsAddress += chunkSize;
						}
						list.Add(new Actions.ExportPresetMacroAction());
					}
				}

				// A single list file is written to the download folder after every preset of every
				// module has been read.
				list.Add(new Actions.CreatePresetsListFileMacroAction(this.m_downloadPath, true));

			}

			if (this.m_destination[adau.Model.DeviceFamily.ID].MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice)
			{
				// Builds a bit mask of the device's locked slots, with bit i set for a locked slot
				// i. Example: [true, false, true] gives 1 + 4 = 5.
				UInt16 adauSlotsLockingStateByte = 0;
				for (Int32 i = 0; i < adau.SlotLockingInfo.Length; i++)
				{
					adauSlotsLockingStateByte += (UInt16)(adau.SlotLockingInfo[i] ? Math.Pow(2, i) : 0);
				}

				// Taken from the device's state before any change, and used both for the per-slot
				// skip and for the final password check.
				Boolean haveLockedSlots = adauSlotsLockingStateByte != 0;
				var moduleIndexes = new List<UInt32>();

				foreach (var presetEntry in this.PresetsList)
				{
					// The entry's position is both the device slot number and adauPresetIndex.
					var entryIndex = this.PresetsList.IndexOf(presetEntry);
					if (!presetEntry.IsActive) continue;

					var adauPresetIndex = entryIndex;

					foreach (var adauModule in adau.Modules)
					{
						if (presetEntry.IsEmpty) continue;

						int adauModuleIndex = adauModule.Index;
						// The module is recorded before the lock check, so the final list refresh
						// also covers modules whose upload was skipped.
						moduleIndexes.Add((UInt32)adauModuleIndex);

						// Skips a module's upload only when the device has locked slots, this slot
						// is locked in this module and Password fails the device's locking check.
						if (haveLockedSlots && adau.SlotIsLocked(adauModule.Index, entryIndex) && !adau.CheckLockingPassword(Password.ToString())) continue;

						// Binary data is looked up in order: "Module_<index>" in the top registry,
						// then ActivePresetData in the child status named
						// "Module<IndexforUser>Components". After that it tries
						// "Module1_Activepresetbinarydata" in the first child, then "rawData" in
						// the top registry, and throws if none is found.
						if (!presetEntry.Status.Status.Registry.TryGetValue("Module_" + adauModuleIndex, out Object adauModuleStatus))
						{
							var moduleStatusKey = "Module" + adauModule.IndexforUser + "Components";
							var found = false;
							foreach (var child in presetEntry.Status.ChildrenStatus)
							{
								if (child.Id == moduleStatusKey)
								{
									found = child.Registry.TryGetValue("ActivePresetData", out adauModuleStatus);
									break;
								}
							}
							if (!found && !presetEntry.Status.ChildrenStatus[0].Registry.TryGetValue("Module1_Activepresetbinarydata", out adauModuleStatus) && !presetEntry.Status.Status.Registry.TryGetValue("rawData", out adauModuleStatus))
								throw new Exception("Binary data not present in pam file");
						}
						var binaryPreset = ((Byte[])adauModuleStatus).GetCopy();
						// The entry name, padded with spaces to 30 characters, is written into the
						// bytes returned by GetCopy.
						adau.Modules[adauModuleIndex].UpdatePresetNameInBinary(binaryPreset, presetEntry.Name.PadRight(30, ' '));

						// An upload takes two steps: loading into AUX, checked by CRC, and then
						// storing from AUX into the slot.
						list.Add(new Actions.GenericMacroAction(new Common.Adau.Commands.SetPresetLoadCommand((UInt32)adauModuleIndex, (Byte)entryIndex, binaryPreset, true, false, true, false), "Preset upload to AUX", "Importing preset \"" + presetEntry.Name + "\" to " + ((IComponentContainer)adauModule).ContainerName + " slot AUX",
							Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined,
							Actions._Helper.HasSucceededIfCrcHasGoneWell, true, true, -1));

						// True when the module's active preset is the slot being written; the two
						// flags of the store command take opposite values from it.
						var storeOnStartup_ = adauModule.ActivePreset.RemoteState == adauPresetIndex;

						list.Add(new Actions.GenericMacroAction(new Common.Adau.Commands.SetPresetLoadCommand2((UInt32)adauModuleIndex, (Byte)entryIndex, !storeOnStartup_, storeOnStartup_), "Preset store from AUX to slot",
							"Storing preset \"" + presetEntry.Name + "\" from " + ((IComponentContainer)adauModule).ContainerName + " AUX to slot " + (adauPresetIndex + 1).ToString(),
							Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined,
							Actions._Helper.HasSucceededIfNotRejected, true, true, -1));

					}

					if (this.Action != PresetsActions.Restore)
					{
						// Outside Restore, the requested lock state of the entry is written to
						// every bit i with i % 4 == entryIndex. Example: locking entry 1 sets bits
						// 1, 5, 9 and 13 (0x2222). Entries at position 4 or more match no bit.
						for (Int32 i = 0; i < 16; i++)
						{
							if (i % 4 == entryIndex)
							{
								if (adauSlotsLockingState[entryIndex])
								{
									adauSlotsLockingStateByte |= (UInt16)(1 << (UInt16)i);
								}
								else
								{
									adauSlotsLockingStateByte &= (UInt16)~(UInt16)(1 << (UInt16)i);
								}
							}
						}
					}
				}

				// A failed password raises the wrong-password event and adds no slot-locking
				// command, but the upload actions already added stay in the list.
				if (haveLockedSlots && !adau.CheckLockingPassword(Password.ToString()))
				{
					var deviceName = adau != null ? ((IEntity)adau).Name : "";
					this.RaiseOnWrongUnlockingPasswordEvent(adau, deviceName);
				}
				else
				{
					if (this.Action != PresetsActions.Restore) list.Add(new Actions.GenericMacroAction(new Common.Adau.Commands.SetSlotLockingCommand(NewPassword.ToString(), adauSlotsLockingStateByte), "Slot Locking", "Setting slot locking", Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, true, true, -1));
				}
				// After uploads, the preset lists of the recorded modules are read again.
				if (moduleIndexes.Count > 0)
				{
					var loadListAfterPresetChanges = new Actions.GenericMacroAction(new Common.Adau.Commands.GetPresetList(moduleIndexes.ToArray()),
						"Refresh presets list", "Refreshing presets list", Actions._Helper.IsAdaubased, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, true, true, -1);

					list.Add(loadListAfterPresetChanges);
				}
			}

			return list;
		}



		private List<MacroAction> GetKseriesMacroActions()
		{
			// Returns a new list over the cached actions, so callers can change it without
			// touching the cache.
			this.EnsureMacroActions();
			return this.m_actionsCache.ToList();
		}




		private List<MacroAction> GetPresetManageableMacroActions(IFeatureable featurable)
		{
			var list = new List<MacroAction>();
			// Devices that are not IPresetManageable, or that cannot list presets, get an empty
			// list.
			if (!(featurable is IPresetManageable device)) return list;

			if (!device.CanPresetList()) return list;


			var source = this.m_source[this.SelectedFamily.ID];
			var destination = this.m_destination[this.SelectedFamily.ID];
			// Only File to external device builds per-entry actions here. External device to File
			// reuses the cached actions, and any other pair returns an empty list.
			if (source.MemorySlot.MemoryType == MemoryTypeEnum.File && destination.MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice)
			{
				var incorrectPassword = false;
				foreach (var entry in this.PresetsList.Where(entry => entry.IsActive))
				{
					// Each entry's Id is its position in the list, cast to Byte.
					entry.Id = (Byte)this.PresetsList.IndexOf(entry);
					// In Auto mode the unlock password is Password clamped to MinPassword. Other
					// modes use the entry's own SlotUnLockingPassword instead.
					var password = this.Password < this.MinPassword ? this.MinPassword.ToString() : this.Password.ToString();
					if (this.LockingMode != PresetSlotLockingMode.Auto)
					{
						password = entry.SlotUnLockingPassword;
						entry.Password = Common.Utilities.ExtractCodeFromPassword(entry.SlotUnLockingPassword);
					}
					else
					{
						entry.Password = Common.Utilities.ExtractCodeFromPassword(password);
					}

					// The device's preset list is queried before each entry's lock check, which
					// reads module 0 at the entry's Id.
					device.PresetList(MemoryTypeEnum.ExternalDevice);
					var isLocked = device.PresetIsLocked(0, entry.Id);
					// An entry is handled when its slot is unlocked or the password is accepted. A
					// rejection is only recorded, and one event is raised after the loop.
					if (!isLocked || device.CheckSlotLockingPassword(password, entry))
					{
						// An AUX step is added only when the entry has a status or isn't empty and
						// the device supports AUX commands.
						if ((entry.Status != null || !entry.IsEmpty) && device is ISupportAuxPresetCommand)
						{
							var aux = new Actions.SetAuxMacroAction(entry.Name, entry.Status, Actions._Helper.IsIPresetManageable);
							list.Add(aux);
						}

						// Outside Change, IsEditable takes the slot's locked state.
						if (Action != PresetsActions.Change)
							entry.IsEditable = isLocked;

						var command = device.GetPresetImportCommand(entry);//the command is set inside entry
						var uploadAction = new Actions.GenericMacroAction(command,
							"Preset upload", $"Importing preset {entry.Name} on slot n. {entry.Id + 1}", Actions._Helper.IsIPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, command));
						list.Add(uploadAction);

						if (this.Action != PresetsActions.Restore)
						{
							// The lock password is NewPassword clamped to MinPassword, or the
							// entry's SlotLockingPassword outside Auto mode. In Auto mode a
							// non-editable entry stores the unlock password as its
							// SlotUnLockingPassword.
							var strPassword = this.NewPassword < this.MinPassword ? this.MinPassword.ToString() : this.NewPassword.ToString();
							if (this.LockingMode != PresetSlotLockingMode.Auto)
							{
								strPassword = entry.SlotLockingPassword;
							}
							else if (!entry.IsEditable)
							{ 
								entry.SlotUnLockingPassword = password;
							}
							

							var lockUploadCommand = device.GetPresetLockCommand(strPassword, entry);
							var loadLockAction = new Actions.GenericMacroAction(lockUploadCommand,
								"Slot Locking", "Setting slot locking", Actions._Helper.IsIPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, lockUploadCommand));
							list.Add(loadLockAction);
						}

					}
					else
					{
						incorrectPassword = true;
					}
				}

				// The list reload is appended even when no entry is active or every entry was
				// refused.
				var loadAction = device.GetPresetListLoadCommand(MemoryTypeEnum.ExternalDevice);
				var action = new Actions.GenericMacroAction(loadAction,
						"Reloading preset list", $"Reloding preset list", Actions._Helper.IsIPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, loadAction));
				list.Add(action);

				if (incorrectPassword)
				{
					var deviceName = featurable is IEntity ? ((IEntity)featurable).Name : "";
					this.RaiseOnWrongUnlockingPasswordEvent(featurable, deviceName);
				}
			}
			else if (source.MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice && destination.MemorySlot.MemoryType == MemoryTypeEnum.File)
			{
				this.EnsureMacroActions();
				list = new List<MacroAction>(this.m_actionsCache);
			}
			return list;
		}

		private List<MacroAction> GetSpeakerPresetMangeableMacroActions(IFeatureable featurable)
		{
			var list = new List<MacroAction>();
			// Only ISpeakerPresetManageable devices get actions. File to external device builds
			// them here, and any other pair returns an empty list.
			if (!(featurable is ISpeakerPresetManageable device)) return list;

			var source = this.m_source[this.SelectedFamily.ID];
			var destination = this.m_destination[this.SelectedFamily.ID];
			if (source.MemorySlot.MemoryType == MemoryTypeEnum.File && destination.MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice)
			{
				var password = this.SpUnlockPassword.ToString();

				var onBoardSpeakerPresets = device.GetOnBoardSpeakerPresets();

				if (this.SpDeleteAll)
				{
					// With SpDeleteAll, each on-board preset is deleted when it is unlocked or
					// SpUnlockPassword opens it. Otherwise the wrong-password event is raised with
					// its IndexName.
					foreach (var speakerPreset in onBoardSpeakerPresets)
					{
						if (!device.SpeakerPresetIsLocked(speakerPreset) || device.CheckSpeakerPresetLockingPassword(password, speakerPreset))
						{
							var speakerDeleteCommand = device.GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum.ExternalDevice, speakerPreset);
							var speakerDeleteAction = new Actions.GenericMacroAction(speakerDeleteCommand, "Speaker preset delete",
									$"Deleting speaker preset {speakerPreset.IndexName} {speakerPreset.Family} {speakerPreset.Model}", Actions._Helper.IsSpeakerPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true,
									getMaxRetries(featurable, speakerDeleteCommand));
							list.Add(speakerDeleteAction);
						}
						else
						{
							RaiseOnWrongUnlockingPasswordEvent(featurable, speakerPreset.IndexName);

						}
					}
				}


				foreach (DataRow row in this.SpeakersLibrary.Rows)
				{
					// Rows with none of Upload, Override or Lock ticked are skipped.
					if (!(bool)row["Upload"] && !(bool)row["Override"] && !(bool)row["Lock"])
					{
						continue;
					}
					// A row whose Data is not a SpeakerConfiguration raises a localized error,
					// naming it as Brand-Family-Model-Application, and is skipped.
					if (!(row["Data"] is SpeakerConfiguration data))
					{
						var speakerId = String.Format("{0}-{1}-{2}-{3}", row["Brand"], row["Family"], row["Model"], row["Application"]);
						RaiseOnErrorOccurredEvent(String.Format(LocalizationManager.GetResource<String>(Localization.TextKeysPresetManger.ErrorInvalidPreset), speakerId), featurable);
						continue;
					}

					// PresetType is stored as text on the configuration, while the constructor
					// below reads the same column as an Int32.
					data.PresetType = row["PresetType"].ToString();
					var library = new Common.SpeakerPresetManageable((Boolean)row["Upload"],
																(Boolean)row["Override"],
																(Boolean)row["Lock"],
																(Boolean)row["IsSnappable"],
																(Int32)row["PresetType"],
																(String)row["Brand"],
																(String)row["Family"],
																(String)row["Model"],
																(String)row["Application"],
																(Int32)row["WaysNum"],
																(String)row["Description"],
																data.SpeakerPreset,
																(String)row["Path"],
																(String)row["WaysType"]);

					// The library holds the configuration's preset dictionary, so PresetType is set
					// there as well as on the row's data.
					library.Data["PresetType"] = row["PresetType"].ToString();


					// For an unlocked or opened preset, Override adds a delete unless SpDeleteAll
					// already deleted everything. Then it is uploaded, and locked with SpPassword
					// when Lock is ticked.
					if (!device.SpeakerPresetIsLocked(library) || device.CheckSpeakerPresetLockingPassword(password, library))
					{
						if (library.Override && !this.SpDeleteAll)
						{
							var speakerDeleteCommand = device.GetSpeakerPresetDeleteCommand(SpMemoryTypeEnum.ExternalDevice, library);
							var speakerDeleteAction = new Actions.GenericMacroAction(speakerDeleteCommand, "Speaker preset delete",
								$"Deleting speaker preset {Path.GetFileNameWithoutExtension(library.Path)} {library.Family} {library.Model}", Actions._Helper.IsSpeakerPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, speakerDeleteCommand));
							list.Add(speakerDeleteAction);
						}
						var speakerUploadCommand = device.GetSpeakerPresetImportCommand(library);//the command is set inside entry
						var speakerUploadAction = new Actions.GenericMacroAction(speakerUploadCommand, $"Speaker preset upload",
							$"Importing speaker preset {library.Brand} {library.Family} {library.Model}", Actions._Helper.IsSpeakerPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, speakerUploadCommand));
						list.Add(speakerUploadAction);
						if (library.Lock)
						{
							var lockPassword = this.SpPassword.ToString();
							var lockUploadCommand = device.GetSpeakerPresetLockCommand(lockPassword, library);
							var lockUploadAction = new Actions.GenericMacroAction(lockUploadCommand, "Speaker Preset Locking",
								$"Setting speaker preset locking", Actions._Helper.IsSpeakerPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined,
								Actions._Helper.HasSucceededIfNotRejected, false, true, getMaxRetries(featurable, lockUploadCommand));
							list.Add(lockUploadAction);
						}
					}
					else
					{
						RaiseOnWrongUnlockingPasswordEvent(featurable, Path.GetFileNameWithoutExtension(library.Path));

					}

				}

				// The on-board speaker preset list is reloaded after all deletes and uploads.
				var speakerLoadCommand = device.GetSpeakerPresetListCommand(SpMemoryTypeEnum.ExternalDevice);
				var speakerLoadAction = new Actions.GenericMacroAction(speakerLoadCommand, "Get speaker preset list command",
					$"Reloading speaker preset list", Actions._Helper.IsSpeakerPresetManageable, Actions._Helper.CanExecuteIfLastResultNotUndefined, Actions._Helper.HasSucceededIfNotRejected, false, true,
					getMaxRetries(featurable, speakerLoadCommand));
				list.Add(speakerLoadAction);

			}
			else if (source.MemorySlot.MemoryType == MemoryTypeEnum.ExternalDevice && destination.MemorySlot.MemoryType == MemoryTypeEnum.File)
			{
				this.EnsureMacroActions();
				list = new List<MacroAction>();
			}
			return list;
		}

		/// <summary>
		/// Returns -1, the same value the ADAU actions pass, unless the device supplies its own
		/// retry count for the command.
		/// </summary>
		private static Int32 getMaxRetries(IFeatureable device, Command command)
		{
			var retries = -1;
			if (device is Common.Interfaces.IProvideCommandRetries provider)
			{
				retries = provider.GetCommandRetries(command);
			}
			return retries;
		}

		/// <summary>
		/// The one-argument overload reports the id "0".
		/// </summary>
		private void RaiseOnWrongUnlockingPasswordEvent(IFeatureable device)
		{
			OnWrongUnlockingPasswordEvent?.Invoke(device, "0");
		}

		private void RaiseOnWrongUnlockingPasswordEvent(IFeatureable device, String id)
		{
			OnWrongUnlockingPasswordEvent?.Invoke(device, id);
		}

		private void RaiseOnErrorOccurredEvent(String message, IFeatureable device)
		{
			OnErrorOccurredEvent?.Invoke(message, device);
		}

		public void Pause(params IFeatureable[] featurables)
		{
			// A null or empty argument means every device of the selected family. IsBusy is
			// cleared on every RemoteableEntity, even one without a proxy feature.
			if (featurables == null || featurables.Length == 0) featurables = this.m_featureables[this.SelectedFamily.ID].ToArray();
			foreach (var item in featurables)
			{
				if (Enumerable.FirstOrDefault(item.Features, f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) is PresetManagerProxyFeature feature) feature.Macro.Pause();
				if (item is RemoteableEntity remoteable) remoteable.IsBusy = false;
			}
		}

		public void Stop(params IFeatureable[] featurables)
		{
			if (featurables == null || featurables.Length == 0) featurables = this.m_featureables[this.SelectedFamily.ID].ToArray();
			foreach (var item in featurables)
			{
				// Unlike Pause, a device without the proxy feature is skipped entirely, so its
				// IsBusy flag stays as it is.
				if (!(Enumerable.FirstOrDefault(item.Features, f => f is PresetManagerProxyFeature && PresetManagerFeatureFactory.Instance.Equals(f.Factory)) is PresetManagerProxyFeature feature)) continue;
				feature.Macro.Stop();
				if (item is RemoteableEntity remoteable) remoteable.IsBusy = false;
			}
		}
	}
}
