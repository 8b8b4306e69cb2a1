/*
 * Keeps the feature's per-family collections in step with the device families and entities of the
 * attached audio system, and turns their changes into property-change notifications. OnAttached
 * hooks entity events and fills m_DeviceFamilies. Each family added there gets its own set of
 * state, keyed by its ID: a featureable list, a preset list, read-only views of both, and empty
 * source and destination entries. Entity events then add featureables to, or remove them from, the
 * matching family's list. InitializePresetsList, InitializeSources and InitializeDestinations
 * build the selection state of the selected family, and edits to presets mark the shared
 * macro-actions cache as stale.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    using global::DalroVio.Audio.Features.PresetManager;
    using global::DalroVio.Audio.Windows;
    using global::DalroVio.Audio.Entities.Presets;
    using global::DalroVio.Audio.Entities.Features;
    using global::DalroVio.Collections;
    using global::DalroVio.Collections.ObjectModel;
    using global::DalroVio.Entities;
    using global::DalroVio.Extensions;
    using global::DalroVio.Macroing;
    using global::DalroVio.Windows.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public partial class PresetManagerFeature : Feature, INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers on the outer dictionaries: any add, remove or replace of a family entry
        /// re-announces the property that reads from that dictionary for the selected family.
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
        /// Drops the featureable and preset collections stored under the removed family's ID,
        /// together with their read-only views.
        /// </summary>
        private void m_DeviceFamilies_OnElementRemoved(IDeviceFamily element)
        {
            m_Featureables.Remove(element.ID);
            m_ReadOnlyFeatureables.Remove(element.ID);
            m_PresetsList.Remove(element.ID);
            m_ReadOnlyPresetsList.Remove(element.ID);
        }

        /// <summary>
        /// Creates all per-family state for a newly added family, keyed by its ID. Each entry must
        /// exist before the Featureables, PresetsList, PresetsListRO, Source and Destination
        /// getters can look it up for that family.
        /// </summary>
        private void m_DeviceFamilies_OnElementAdded(ObservableDictionary<int, IDeviceFamily>.AddEventArgs pAddEventArgs)
        {
            // The inner-collection handler is hooked so that a featureable added or removed within
            // a family also raises Featureables, not only changes to the dictionary itself.
            m_Featureables.Add(pAddEventArgs.Value.ID, new SimpleObservableCollection<IFeatureable>());
            m_Featureables[pAddEventArgs.Value.ID].CollectionChanged += m_Featurables_Inner_CollectionChanged;
            m_ReadOnlyFeatureables.Add(pAddEventArgs.Value.ID, m_Featureables[pAddEventArgs.Value.ID].AsReadOnlyObservable());
            m_ReadOnlyFeatureables[pAddEventArgs.Value.ID].CollectionChanged += m_ReadOnlyFeaturables_Inner_CollectionChanged;

            m_PresetsList.Add(pAddEventArgs.Value.ID, new SimpleObservableCollection<PresetEntry>());
            m_PresetsList[pAddEventArgs.Value.ID].CollectionChanged += m_PresetsList_Inner_CollectionChanged;
            // The read-only view is built over this family's own preset list.
            m_ReadOnlyPresetsList.Add(pAddEventArgs.Value.ID, new SimpleReadOnlyObservableCollection<PresetEntry>(m_PresetsList[pAddEventArgs.Value.ID]));
            m_ReadOnlyPresetsList[pAddEventArgs.Value.ID].CollectionChanged += m_ReadOnlyPresetsList_Inner_CollectionChanged;
            // Source and destination start as null; they get a value once the family is selected
            // and InitializeSources assigns its windows.
            m_Source.Add(pAddEventArgs.Value.ID, null);
            m_Destination.Add(pAddEventArgs.Value.ID, null);
            // The first family added becomes the selected one, which also runs InitializeSources
            // for it; OnAttached may then replace it with the first family in sorted order.
            if (SelectedFamily == null)
                SelectedFamily = pAddEventArgs.Value;
        }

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
        /// Fills the selected family's preset list with one blank entry per preset the family
        /// reports, but only when a source is chosen and the list is still empty, so switching back
        /// to a family keeps its entries. For example, a family reporting 50 presets gets 50
        /// entries, each tagged with its ID. Each entry's PropertyChanged marks the action cache
        /// stale.
        /// </summary>
        public void InitializePresetsList()
        {
            try
            {
                if (SelectedFamily != null && Source != null && m_PresetsList[SelectedFamily.ID].Count == 0)
                {
                    var maxNumberOfPresets = m_SelectedFamily.GetMaxNumberOfPresets();
                    // The dictionary-level handler is detached during the fill and reattached in
                    // finally, so it is restored even if GetMaxNumberOfPresets or an add throws.
                    m_PresetsList.CollectionChanged -= OnPresetsListCollectionChanged;
                    for (var i = 0; i < maxNumberOfPresets; i++)
                    {
                        var entry = new PresetEntry{ DeviceFamilyId = m_SelectedFamily.ID };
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
                // Recomputed on every call, whether or not the list was filled.
                SupportSpeakerPreset = SelectedFamily is Audio.Common.Interfaces.ISupportSpeakerPresetManagement;
            }
        }

        /// <summary>
        /// Builds the source windows for the selected family only the first time; a family that
        /// already has sources just gets its selection properties re-announced. The Sources setter
        /// also selects the first window as Source, which in turn builds destinations and the
        /// preset list.
        /// </summary>
        private void InitializeSources()
        {
            if (Sources == null || Sources.Any() == false)
            {
                var sources = new System.Collections.Generic.List<SourceOrDestination>();
                foreach (DeviceFamilyMemorySlot memorySlot in SelectedFamily.MemorySlots)
                {
                    // Each memory slot is split into windows of 50 presets. Example: 120 presets
                    // gives Ceiling(2.4) = 3 entries, with offsets 0, 50 and 100 and descriptions
                    // suffixed 0, 1 and 2. A slot with 50 or fewer presets gives one entry with no
                    // suffix, and a slot with 0 presets gives none.
                    for (int i = 0; i < Math.Ceiling(memorySlot.NumberOfPresets / (decimal)50); i++)
                    {
                        // allAvailableSlots refers to this whole list, which also holds the
                        // windows the read filter below drops.
                        sources.Add(new SourceOrDestination()
                        {
                            allAvailableSlots = sources,
                            MemorySlot = memorySlot,
                            Description = memorySlot.Description + ((memorySlot.NumberOfPresets > 50) ? i.ToString() : ""),
                            Offset = i * 50
                        });
                    }
                }

                // Filter only "READ" Memory Slots
                Sources = sources.Where(s => s.MemorySlot.MemoryAccess == MemoryAccessEnum.Read || s.MemorySlot.MemoryAccess == MemoryAccessEnum.ReadWrite);
            }
            else
            {
                OnPropertyChanged("Source");
                OnPropertyChanged("Sources");
                OnPropertyChanged("Destination");
                OnPropertyChanged("Destinations");
            }
        }

        /// <summary>
        /// Destinations come from the chosen source, and the Destinations setter selects the first
        /// one as Destination; with no source this is null.
        /// </summary>
        private void InitializeDestinations()
        {
            Destinations = Source == null ? null : Source.getAvailableDestinations();
        }

        /// <summary>
        /// Both handlers only raise the flag; the actions are rebuilt lazily by EnsureMacroActions
        /// the next time they are needed.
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
        /// Hooks entity add and remove events, then registers the device family of each remote
        /// model that supports preset management. Each Add fires m_DeviceFamilies_OnElementAdded,
        /// which creates that family's collections. With at least one family, the selection becomes
        /// the first family of DeviceFamiliesSorted, overriding the first-added default.
        /// </summary>
        protected override void OnAttached()
        {
            Target.EntityAdded += OnEntityAdded;
            Target.EntityRemoved += OnEntityRemoved;
            foreach (var remoteableModel in Target.ModelManager.Models.Values.Where(v => v is IRemoteableEntityModel))
            {
                if (remoteableModel.DeviceFamily is ISupportPresetManager)
                    m_DeviceFamilies.Add(remoteableModel.DeviceFamily.ID, remoteableModel.DeviceFamily);
            }
            if (m_DeviceFamilies.Count > 0)
                SelectedFamily = DeviceFamiliesSorted.First();

        }

        /// <summary>
        /// Only the entity events are unhooked here; the status library handlers are removed in
        /// Dispose.
        /// </summary>
        protected override void OnDetached()
        {
            Target.EntityAdded -= OnEntityAdded;
            Target.EntityRemoved -= OnEntityRemoved;
        }

        /// <summary>
        /// Removes the status library handlers that raiseOnPropertyChangedSupportSpeakerPreset
        /// attaches, before the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var provideRepository = Caliburn.Micro.IoC.Get<DalroVio.MVVM.Interfaces.IProvideStatusLibrary>();
            if (provideRepository != null && provideRepository.StatusLibrary != null)
            {
                provideRepository.StatusLibrary.RowDeleted -= StatusLibrary_RowDeleted;
                provideRepository.StatusLibrary.RowChanged -= StatusLibrary_RowChanged;
                provideRepository.StatusLibrary.TableNewRow -= StatusLibrary_TableNewRow;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Entities whose family was never registered, or that are not IFeatureable, are ignored;
        /// removal below follows the same rule.
        /// </summary>
        private void OnEntityAdded(object sender, EntityAddedEventArgs args)
        {
            if (m_Featureables.ContainsKey(args.Entity.Model.DeviceFamily.ID))
            {
                if (args.Entity is IFeatureable)
                    m_Featureables[args.Entity.Model.DeviceFamily.ID].Add((IFeatureable)args.Entity);
            }
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            if(m_Featureables.ContainsKey(args.Entity.Model.DeviceFamily.ID))
            {
                if (args.Entity is IFeatureable)
                {
                    m_Featureables[args.Entity.Model.DeviceFamily.ID].Remove((IFeatureable)args.Entity);
                }
            }
        }
    }
}
