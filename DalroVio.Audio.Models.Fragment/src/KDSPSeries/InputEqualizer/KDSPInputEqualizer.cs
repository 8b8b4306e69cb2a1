/*
 * Keeps a channel's input equalizer model and the remote DSP in step. Local gain and delay edits
 * become Set commands, and the class builds the command sequences used to query the device at
 * initialization and to push the model back at realignment. It also handles the Update operations
 * the device reports. When the amplifier synchronizes from remote, those updates overwrite local
 * state; otherwise differences are reported and the operations are parked in pending fields.
 * _ForceSynchronizeFromCachedRemote later replays the parked operations with the force flag set
 * and then clears them. Layers of other equalizers can be merged in as read-only layers, and their
 * filter-id tables are kept per entity in a register that GetStatus and SetStatus persist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DalroVio;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Collections.Threading;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer {
    public sealed class KDSPInputEqualizer : Audio.Models.InputEqualizer.InputEqualizer {
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Delay passed to InvokeCommand for gain and delay Set commands, and for commands resent
        /// after a failure or a rejection.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// The table comes from the association register entry for the layer's entity and is null
        /// when there is none.
        /// </summary>
        private static InputEqualizerReadOnlyLayer CreateAsReadOnly(ILayer layer, IDictionary<uint, uint> table) {
            return new KDSPInputEqualizerReadOnlyLayer(layer, table);
        }
        /// <summary>
        /// Lists the seven parameters in the same order as the UpdateFilter overload, so both
        /// strings line up in desynchronization reports. The filter type is not included.
        /// </summary>
        private static string ExtractParametersString(DualRaisedCosineShelfFilter filter) {
            return "{" + filter.Enable.EditableState + ", " + filter.FrequencyA.EditableState + ", " + filter.FrequencyB.EditableState + ", " + filter.SlopeA.EditableState + ", " + filter.SlopeB.EditableState + ", " + filter.GainA.EditableState + ", " + filter.GainB.EditableState + "}";
        }
        private static string ExtractParametersString(UpdateFilter operation) {
            return "{" + operation.IsEnabled + ", " + operation.FrequencyA + ", " + operation.FrequencyB + ", " + operation.SlopeA + ", " + operation.SlopeB + ", " + operation.GainA + ", " + operation.GainB + "}";
        }
        /// <summary>
        /// True when any field differs. Incoming values are first passed through each local
        /// component's coercer, so they are compared in the form the local state would hold them.
        /// The type is compared as a raw uint.
        /// </summary>
        private static bool CheckIsFilterDesynchronized(KDSPDualRaisedCosineShelfFilter filter, UpdateFilter operation) {
            return
                operation.Type != (uint)filter.Type.EditableState
                || (operation.IsEnabled != filter.Enable.EditableState)
                || (filter.FrequencyA.StateDetails.Coercer.Coerce(operation.FrequencyA, filter.FrequencyA) != filter.FrequencyA.EditableState)
                || (filter.FrequencyB.StateDetails.Coercer.Coerce(operation.FrequencyB, filter.FrequencyB) != filter.FrequencyB.EditableState)
                || (filter.GainA.StateDetails.Coercer.Coerce(operation.GainA, filter.GainA) != filter.GainA.EditableState)
                || (filter.GainB.StateDetails.Coercer.Coerce(operation.GainB, filter.GainB) != filter.GainB.EditableState)
                || (filter.SlopeA.StateDetails.Coercer.Coerce(operation.SlopeA, filter.SlopeA) != filter.SlopeA.EditableState) 
                || (filter.SlopeB.StateDetails.Coercer.Coerce(operation.SlopeB, filter.SlopeB) != filter.SlopeB.EditableState);
        }

        /// <summary>
        /// Filter updates that disagreed with the model while local state had priority. They are
        /// replayed by _ForceSynchronizeFromCachedRemote and emptied by _ClearSynchronizeCache.
        /// </summary>
        private readonly ThreadSafeList<UpdateFilter> m_PendingUpdateFilterOperations = new ThreadSafeList<UpdateFilter>();
        /// <summary>
        /// Keyed by the entity Id string. As built by GetAssociationRegister, each inner table maps
        /// a reference filter's absolute index to the id that filter has here. SetStatus and
        /// MergeToAssociationRegister fill it, and Merge reads from it.
        /// </summary>
        private readonly ThreadSafeDictionary<String, ThreadSafeDictionary<UInt32, UInt32>> m_AssociationRegister;

        /// <summary>
        /// True only while _ForceSynchronizeFromCachedRemote runs, so every handler takes its
        /// remote-wins branch.
        /// </summary>
        private Boolean m_ForceMustSynchronizeFromRemote;
        /// <summary>
        /// Only the latest disagreeing operation of each kind is kept; a later one overwrites an
        /// earlier one.
        /// </summary>
        private UpdateGain m_PendingUpdateGainOperation;
        private UpdateDelay m_PendingUpdateDelayOperation;
        private UpdateLayersModes m_PendingUpdateLayerModesOperation;

        /// <summary>
        /// Initialize rejects any parent that is not a KDSPChannel, so this cast relies on that
        /// check.
        /// </summary>
        public KDSPChannel Channel {
            get {
                return (KDSPChannel)((IComponentContainer)this).Parent;
            }
        }
        public Double GroupsGain {
            get {
                return Gain.EditableState;
            }
        }

        internal KDSPInputEqualizer() {
            IsGainContributeApplied = true;
            m_AssociationRegister = new ThreadSafeDictionary<string, ThreadSafeDictionary<uint, uint>>();
        }

        protected override void Initialize() {
            base.Initialize();

            // The "is not" pattern is also true for a null parent, so a missing parent throws as
            // well.
            if (((IComponentContainer)this).Parent is not KDSPChannel) {
                throw new InvalidOperationException("A KDSPInputEqualizer can be defined only inside a KDSPChannel");
            }
        }
        protected override InputEqualizerEditableLayer GenerateEditableLayer() {
            return new KDSPInputEqualizerEditableLayer();
        }

        /// <summary>
        /// A null SynchronizeEditableFromRemote counts as false here.
        /// </summary>
        private bool CheckMustSynchronizeFromRemote() {
            Amplifier amplifier = Channel.Module.Amplifier;

            return m_ForceMustSynchronizeFromRemote || (amplifier.SynchronizeEditableFromRemote.HasValue ? amplifier.SynchronizeEditableFromRemote.Value : false);
        }
        /// <summary>
        /// Sending needs the flag to be explicitly false. With a null flag, neither this nor
        /// CheckMustSynchronizeFromRemote holds, so local edits are not sent. While updates are
        /// being taken from remote the flag is true, so writes made by the handlers below are not
        /// echoed back to the device.
        /// </summary>
        private bool CanInvokeSetCommand() {
            Amplifier amplifier = Channel.Module.Amplifier;

            return !amplifier.IsInitializing && amplifier.SynchronizeEditableFromRemote.HasValue && !amplifier.SynchronizeEditableFromRemote.Value;
        }

        /// <summary>
        /// A failed command is resent only when the link is up, the command is an input equalizer
        /// command for this channel's DSP identifier, and the amplifier accepts it. It is resent
        /// from a thread-pool thread after m_InvokeDelay. ParentOrDefault is used instead of
        /// Channel so that a missing parent skips the resend instead of throwing.
        /// </summary>
        internal void _ReportCommandFailed(Command command) {
            BaseInputEqualizerCommand inputEqualizerCommand = command as BaseInputEqualizerCommand;
            KDSPChannel channel = this.ParentOrDefault<KDSPChannel>();
            KDSPAmplifier amplifier = channel?.ParentOrDefault<KDSPAmplifier>();
            if (channel != null && amplifier != null && amplifier.IsLinkActive && inputEqualizerCommand != null && inputEqualizerCommand.Channel == channel._GetDSPIdentifier() && amplifier.CanInvokeCommand(command)) {
                ThreadPool.QueueUserWorkItem(obj => {
                    amplifier.InvokeCommand((Command)obj, m_InvokeDelay);
                }, inputEqualizerCommand);
            }
        }

        /// <summary>
        /// Yields the ids of editable and read-only filters of every layer, in layer order; any
        /// other filter type is skipped. _UpdateInputEqualizerEnabledFiltersOperationHandler uses
        /// this as the local side of its id list.
        /// </summary>
        public IEnumerable<UInt32> GetEnabledFiltersIds() {
            foreach(ILayer layer in Layers) {
                foreach(IFilter filter in layer.Filters) {
                    if(filter is InputEqualizerEditableFilter) {
                        yield return ((InputEqualizerEditableFilter)filter).Id;
                    } else if(filter is InputEqualizerReadOnlyFilter) {
                        yield return ((InputEqualizerReadOnlyFilter)filter).Id;
                    }
                }
            }
        }
        /// <summary>
        /// A layer can be merged only when all of its filters fit at once.
        /// </summary>
        public Boolean CanMerge(ILayer layer) {
            return CanAddFilters(layer.Filters.Count);
        }
        /// <summary>
        /// Returns false when there is no room. It throws when a read-only layer already references
        /// the same layer. After Add, a register entry that is left empty is removed; table is
        /// non-null only when entity was found, so entity is set whenever that branch runs.
        /// </summary>
        public Boolean Merge(ILayer layer) {
            if(CanMerge(layer)) {
                if(ContainsReadOnlyLayer(layer)) {
                    throw new InvalidOperationException("The same input equalizer layer cannot be merged twice");
                } else {
                    ThreadSafeDictionary<uint, uint> table = null;
                    IEntity entity = layer.Equalizer.ParentOrDefault<IEntity>();
                    if (entity != null) {
                        m_AssociationRegister.TryGetValue(entity.Id.ToString(), out table);
                    }

                    Add(CreateAsReadOnly(layer, table));
                    if (table != null && table.Count == 0) {
                        m_AssociationRegister.Remove(entity.Id.ToString());
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the result of Remove, or false when no read-only layer references this layer.
        /// </summary>
        public Boolean Unmerge(ILayer layer) {
            InputEqualizerReadOnlyLayer readOnlyLayer;
            if(TryGetReadOnlyLayer(layer, out readOnlyLayer)) {
                return Remove(readOnlyLayer);
            }
            return false;
        }
        /// <summary>
        /// Matches by reference on ReferenceLayer and returns the first match.
        /// </summary>
        private Boolean TryGetReadOnlyLayer(ILayer layer, out InputEqualizerReadOnlyLayer readOnlyLayer) {
            foreach(InputEqualizerReadOnlyLayer currentReadOnlyLayer in Layers.OfType<InputEqualizerReadOnlyLayer>().Where(currentReadOnlyLayer => {
                return currentReadOnlyLayer.ReferenceLayer == layer;
            })) {
                readOnlyLayer = currentReadOnlyLayer;

                return true;
            }
            readOnlyLayer = null;

            return false;
        }
        private Boolean ContainsReadOnlyLayer(ILayer layer) {
            InputEqualizerReadOnlyLayer readOnlyLayer;

            return TryGetReadOnlyLayer(layer, out readOnlyLayer);
        }
        /// <summary>
        /// State details, including coercers, are looked up on the amplifier's model, so every
        /// input equalizer of that model shares them.
        /// </summary>
        public override T GetStateDetails<T>(StateDescriptor descriptor) {
            return ((IComponentAwareEntityModel)Channel.Module.Amplifier.Model).GetStateDetails<T>(descriptor);
        }

        /// <summary>
        /// Queries delay, gain, enabled filters and layer modes, in that order, and yields nothing
        /// when Channel is null. The replies come back through the Update handlers below; the
        /// enabled-filters reply then leads to one GetFilter per id.
        /// </summary>
        internal IEnumerable<Command> _GetInitializationSubCommands() {
            KDSPChannel channel = Channel;
            if (channel != null) {
                yield return new GetDelay(channel._GetDSPIdentifier());

                yield return new GetGain(channel._GetDSPIdentifier());

                yield return new GetEnabledFilters(channel._GetDSPIdentifier());

                yield return new GetLayersModes(channel._GetDSPIdentifier());
            }
            yield break;
        }
        /// <summary>
        /// Pushes the local model to the device: gain, delay and layer modes first.
        /// RemoveAllFilters is yielded before one SetFilter per local filter, so filters the model
        /// does not hold are cleared before the model's filters are written.
        /// </summary>
        internal IEnumerable<Command> _GetRealignSubCommands() {
            KDSPChannel channel = Channel;
            if (channel != null) {
                yield return new SetGain(channel._GetDSPIdentifier(), Gain.EditableState);

                yield return new SetDelay(channel._GetDSPIdentifier(), Delay.EditableState);

                yield return new SetLayersModes(channel._GetDSPIdentifier(), GetEditableLayersModes().ToArray());

                yield return new RemoveAllFilters(channel._GetDSPIdentifier());
                foreach(Command command in GetFiltersRealignCommands()) {
                    yield return command;
                }
            }
            yield break;
        }
        /// <summary>
        /// Emits one SetFilter per filter across editable and read-only KDSP layers, in layer
        /// order. Layers of any other type contribute nothing.
        /// </summary>
        private IEnumerable<Command> GetFiltersRealignCommands() {
            foreach(InputEqualizerLayer layer in Layers) {
                KDSPInputEqualizerEditableLayer editableLayer = layer as KDSPInputEqualizerEditableLayer;
                KDSPInputEqualizerReadOnlyLayer readOnlyLayer = layer as KDSPInputEqualizerReadOnlyLayer;
                if(editableLayer != null) {
                    foreach(KDSPDualRaisedCosineShelfFilter filter in editableLayer.Filters) {
                        yield return GetRealignCommand(filter);
                    }
                } else if(readOnlyLayer != null) {
                    foreach(KDSPDualRaisedCosineShelfReadOnlyFilter filter in readOnlyLayer.Filters) {
                        yield return GetRealignCommand(filter);
                    }
                }
            }
        }
        /// <summary>
        /// Frequency, gain and slope are passed for side A, then for side B, each converted to
        /// float.
        /// </summary>
        private Command GetRealignCommand(KDSPDualRaisedCosineShelfFilter filter) {
            return new SetFilter(Channel._GetDSPIdentifier(), filter.Id, (uint)filter.Type.EditableState, 0, (float)filter.FrequencyA.EditableState, (float)filter.GainA.EditableState, (float)filter.SlopeA.EditableState, (float)filter.FrequencyB.EditableState, (float)filter.GainB.EditableState, (float)filter.SlopeB.EditableState, filter.Enable.EditableState);
        }
        private Command GetRealignCommand(KDSPDualRaisedCosineShelfReadOnlyFilter filter) {
            return new SetFilter(Channel._GetDSPIdentifier(), filter.Id, (uint)filter.Type.EditableState, 0, (float)filter.FrequencyA.EditableState, (float)filter.GainA.EditableState, (float)filter.SlopeA.EditableState, (float)filter.FrequencyB.EditableState, (float)filter.GainB.EditableState, (float)filter.SlopeB.EditableState, filter.Enable.EditableState);
        }

        internal void _OnLinkUp() {
        }
        /// <summary>
        /// Each KDSP layer gets its own link-down call. Pending remote operations are then
        /// discarded, so none of them is replayed after the link returns.
        /// </summary>
        internal void _OnLinkDown() {
            foreach(InputEqualizerLayer layer in Layers) {
                if(layer is KDSPInputEqualizerEditableLayer) {
                    ((KDSPInputEqualizerEditableLayer)layer)._OnLinkDown();
                } else if(layer is KDSPInputEqualizerReadOnlyLayer) {
                    ((KDSPInputEqualizerReadOnlyLayer)layer)._OnLinkDown();
                }
            }
            _ClearSynchronizeCache();
        }

        /// <summary>
        /// The aggregator passed here adds two values, so the merged contributions and the base
        /// value are combined by summation.
        /// </summary>
        protected override IEditableComponent<double> CreateGainComponent() {
            EditableMultiComponent<double> gainComponent = new EditableMultiComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance), (v1, v2) => {
                return v1 + v2;
            });
            // The Changing hook sends the new value to the device. The Changed hook raises
            // GroupsGain, because GroupsGain mirrors Gain.EditableState.
            gainComponent.PropertyChanging += OnGainPropertyChanging;
            gainComponent.PropertyChanged += OnGainPropertyChanged;

            return gainComponent;
        }
        private void OnGainPropertyChanging(Object sender, PropertyChangingEventArgs e) {
            if(e.PropertyName.Equals("EditableState")) {
                // Only EditableState changes are handled, and this cast expects their event args
                // to carry typed old and new values.
                PropertyChangingEventArgs<Double> index = (PropertyChangingEventArgs<Double>)e;
                OnGainEditableStateChanging(index.OldValue, index.NewValue);
            }
        }
        private void OnGainPropertyChanged(Object sender, PropertyChangedEventArgs e) {
            if(e.PropertyName.Equals("EditableState")) {
                OnPropertyChanged("GroupsGain");
            }
        }
        private void OnGainEditableStateChanging(Double oldValue, Double newValue) {
            if(CanInvokeSetCommand()) {
                // The new value is sent as a float after m_InvokeDelay; the old value is not used.
                Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)newValue), m_InvokeDelay);
            }
        }
        /// <summary>
        /// Built like the gain component but without a Changed hook, since no derived property
        /// depends on delay.
        /// </summary>
        protected override IEditableComponent<double> CreateDelayComponent() {
            EditableMultiComponent<double> delayComponent = new EditableMultiComponent<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance), (v1, v2) => {
                return v1 + v2;
            });
            delayComponent.PropertyChanging += OnDelayPropertyChanging;
         
            return delayComponent;
        }
        private void OnDelayPropertyChanging(Object sender, PropertyChangingEventArgs e) {
            if(e.PropertyName.Equals("EditableState")) {
                PropertyChangingEventArgs<Double> index = (PropertyChangingEventArgs<Double>)e;
                OnDelayEditableStateChanging(index.OldValue, index.NewValue);
            }
        }
        private void OnDelayEditableStateChanging(Double oldValue, Double newValue) {
            if(CanInvokeSetCommand()) {
                // Unlike SetGain, SetDelay receives the value as a double.
                Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), newValue), m_InvokeDelay);
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation) {
            BaseStatus status = base.GetStatus(operation);

            // The register is rebuilt from the current read-only layers rather than taken from
            // m_AssociationRegister.
            status.Registry["FiltersTranscodingTable"] = GetAssociationRegister().ToDictionary(x => x.Key, x => x.Value.GetStatus());
            status.Registry.Add("DeviceFamilyId", Channel.Module.Amplifier.Model.DeviceFamily.ID);

            return status;
        }
        /// <summary>
        /// The register may come as nested uint dictionaries or as a dictionary of BaseStatus
        /// converted with FromStatus. Anything else, including an absent key, gives an empty
        /// register. Entries are written over existing keys, and keys not in the status are kept.
        /// The register is filled before base.SetStatus runs.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation) {
            Dictionary<String, Dictionary<UInt32, UInt32>> associationRegister;
            Object associationRegisterObject;
            status.Registry.TryGetValue("FiltersTranscodingTable", out associationRegisterObject);
            if((associationRegister = (associationRegisterObject as Dictionary<String, Dictionary<UInt32, UInt32>>)) == null) {
                Dictionary<String, BaseStatus> associationRegisterBaseStatus;
                if((associationRegisterBaseStatus = associationRegisterObject as Dictionary<String, BaseStatus>) != null) {
                    associationRegister = associationRegisterBaseStatus.ToDictionary(x => x.Key, x => x.Value.FromStatus<uint, uint>());
                } else {
                    associationRegister = new Dictionary<String, Dictionary<UInt32, UInt32>>();
                }
            }
            foreach(KeyValuePair<String, Dictionary<UInt32, UInt32>> item in associationRegister) {
                m_AssociationRegister[item.Key] = new ThreadSafeDictionary<UInt32, UInt32>(item.Value);
            }

            base.SetStatus(status, operation);
        }
        /// <summary>
        /// Replaces any existing table stored under key.
        /// </summary>
        internal void MergeToAssociationRegister(string key, IDictionary<uint, uint> table) {
            m_AssociationRegister[key] = new ThreadSafeDictionary<uint, uint>(table);
        }
        /// <summary>
        /// Builds, for each entity, a table from the reference filter's absolute index to the local
        /// read-only filter id. Layers whose reference equalizer has no entity parent are skipped.
        /// Layers of the same entity share one table, and Dictionary.Add throws if two filters give
        /// the same absolute index.
        /// </summary>
        private Dictionary<String, Dictionary<UInt32, UInt32>> GetAssociationRegister() {
            Dictionary<String, Dictionary<UInt32, UInt32>> associationRegister = new Dictionary<String, Dictionary<UInt32, UInt32>>();
            foreach(InputEqualizerReadOnlyLayer item in Layers.Where(l => l is KDSPInputEqualizerReadOnlyLayer)) {
                KDSPInputEqualizerReadOnlyLayer readOnlyLayer = (KDSPInputEqualizerReadOnlyLayer)item;

                IEntity entity = readOnlyLayer.ReferenceLayer.Equalizer.ParentOrDefault<IEntity>();
                if (entity != null) {
                    string key = entity.Id.ToString();
                    Dictionary<uint, uint> table;
                    if(!associationRegister.TryGetValue(key, out table)) {
                        associationRegister[key] = table = new Dictionary<UInt32, UInt32>();
                    }
                    foreach(KDSPDualRaisedCosineShelfReadOnlyFilter filter in readOnlyLayer.Filters) {
                        table.Add((UInt32)filter.ReferenceFilter.AbsoluteFilterIndex, filter.Id);
                    }
                }
            }

            return associationRegister;
        }

        /// <summary>
        /// Combines the sorted local ids with the device's available ids; when there are no local
        /// ids, the device list is used as is. Unless the amplifier is initializing, a GetFilter is
        /// sent for every resulting id. Each reply comes back to
        /// _UpdateInputEqualizerFilterOperationHandler.
        /// </summary>
        internal Boolean _UpdateInputEqualizerEnabledFiltersOperationHandler(UpdateEnabledFilters operation) {
            IList<uint> enabledFilters = GetEnabledFiltersIds().AsList().AsSortedList();
            IList<uint> availableFilters = (enabledFilters.Count > 0 ? enabledFilters.MergeSort(operation.AvailableFilters.AsList(), true) : new List<uint>(operation.AvailableFilters));
            if(!Channel.Module.Amplifier.IsInitializing) {
                foreach(UInt32 filterId in availableFilters) {
                    Channel.Module.Amplifier.InvokeCommand(new GetFilter(Channel._GetDSPIdentifier(), filterId));
                }
            }
            return true;
        }
        internal Boolean _UpdateInputEqualizerFilterOperationHandler(UpdateFilter operation) {
            // A type counts as valid only when its top bit is set and the full value is a defined
            // DualRaisedCosineShelfType.
            Boolean isSelectedFilterTypeValid = (operation.Type & 0x80000000) == 0x80000000 && Enum.GetValues(typeof(DualRaisedCosineShelfType)).Cast<DualRaisedCosineShelfType>().Contains((DualRaisedCosineShelfType)operation.Type);

            // Ids below 96 belong to the editable layers, 32 per layer. For example, id 40 gives
            // 40 / 32 = 1, which is the second layer. The cast expects the first three entries of
            // Layers to be KDSPInputEqualizerEditableLayer.
            if(operation.FilterId < 96) {
                KDSPInputEqualizerEditableLayer editableLayer = (KDSPInputEqualizerEditableLayer)Layers.ElementAt((int)(operation.FilterId / 32));
                if(editableLayer != null) {
                    KDSPDualRaisedCosineShelfFilter filter = editableLayer.Filters.FirstOrDefault(f => {
                        return f is KDSPDualRaisedCosineShelfFilter && ((KDSPDualRaisedCosineShelfFilter)f).Id == operation.FilterId;
                    }) as KDSPDualRaisedCosineShelfFilter;

                    // Remote wins here. An active filter unknown locally is created when its type
                    // is valid, within the per-layer and overall caps; exceeding either cap
                    // throws. An invalid type is removed on the device. An existing or new filter
                    // then takes every device parameter, and a filter inactive on the device is
                    // removed locally.
                    if(CheckMustSynchronizeFromRemote()) {
                        if(operation.IsFilterActive) {
                            if(filter == null) {
                                if(isSelectedFilterTypeValid) {
                                    if(!editableLayer.CanAddFilter()) {
                                        throw new InvalidOperationException("Maximum number of filters per layer exceeded");
                                    }
                                    if(!CanAddFilter()) {
                                        throw new InvalidOperationException("Maximum number of filters exceeded");
                                    }
                                    DualRaisedCosineShelfFilter value = null;
                                    if(editableLayer.TryAdd(operation.FilterId, (DualRaisedCosineShelfType)operation.Type, out value)) {
                                        filter = value as KDSPDualRaisedCosineShelfFilter;
                                    }
                                } else {
                                    Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
                                }
                            }
                            if(filter != null) {
                                filter.SetFilterState((DualRaisedCosineShelfType)operation.Type, operation.FrequencyA, operation.FrequencyB, operation.GainA, operation.GainB, operation.SlopeA, operation.SlopeB, operation.IsEnabled);
                            }
                        } else if(filter != null) {
                            editableLayer.Remove(filter);
                        }
                    } else {
                        // Local state wins here. A device filter that is active but unknown
                        // locally, or whose parameters differ, is reported and parked for a later
                        // forced replay. An active filter with an invalid type is removed on the
                        // device. A local filter the device reports inactive is reported only when
                        // CheckIsFilterDesynchronized finds a difference.
                        if(operation.IsFilterActive) {
                            if(filter == null) {
                                Channel.Module.Amplifier._ReportDesynchronization("Input EQ filter " + (operation.FilterId.ToString()), "Active", "Not active");
                                m_PendingUpdateFilterOperations.Add(operation);
                            } else {
                                if(isSelectedFilterTypeValid) {
                                    if(CheckIsFilterDesynchronized(filter, operation)) {
                                        Channel.Module.Amplifier._ReportDesynchronization("Input EQ filter " + (operation.FilterId.ToString()) + " parameters", ExtractParametersString(filter), ExtractParametersString(operation));
                                        m_PendingUpdateFilterOperations.Add(operation);
                                    }
                                } else {
                                    Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
                                }
                            }
                        } else if (filter != null && CheckIsFilterDesynchronized(filter, operation)) {
                            Channel.Module.Amplifier._ReportDesynchronization("Input EQ filter " + (operation.FilterId.ToString()) + " parameters", ExtractParametersString(filter), ExtractParametersString(operation));
                            m_PendingUpdateFilterOperations.Add(operation);
                        }
                    }
                }
            } else {
                // Ids from 96 up belong to merged read-only layers, searched until the first
                // match. The device is always corrected to the read-only filter, never the
                // reverse: an active id with no match or with an invalid type is removed on the
                // device, and otherwise EnsureFilter sends the differences. An inactive id with no
                // match is ignored.
                KDSPDualRaisedCosineShelfReadOnlyFilter readOnlyFilter = null;
                foreach(InputEqualizerReadOnlyLayer readOnlyLayer in Layers.Where(l => l is InputEqualizerReadOnlyLayer)) {
                    readOnlyFilter = readOnlyLayer.Filters.FirstOrDefault(f => {
                        return f is KDSPDualRaisedCosineShelfReadOnlyFilter && ((KDSPDualRaisedCosineShelfReadOnlyFilter)f).Id == operation.FilterId;
                    }) as KDSPDualRaisedCosineShelfReadOnlyFilter;

                    if(readOnlyFilter != null) {
                        break;
                    }
                }
                if(operation.IsFilterActive) {
                    if(readOnlyFilter == null) {
                        Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
                    } else if(isSelectedFilterTypeValid) {
                        EnsureFilter(readOnlyFilter, operation);
                    } else {
                        Channel.Module.Amplifier.InvokeCommand(new RemoveFilter(Channel._GetDSPIdentifier(), operation.FilterId));
                    }
                } else if(readOnlyFilter != null) {
                    EnsureFilter(readOnlyFilter, operation);
                }
            }
            return true;
        }
        /// <summary>
        /// Sends one command per field that differs, with side A as Low and side B as High. Values
        /// are compared raw, without the coercion used by CheckIsFilterDesynchronized. The type is
        /// also sent whenever the device reports the filter inactive. The returned flag is ignored
        /// by both callers.
        /// </summary>
        private Boolean EnsureFilter(KDSPDualRaisedCosineShelfReadOnlyFilter filter, UpdateFilter operation) {
            bool hasCommandBeenSent = false;
            if(!operation.IsFilterActive || operation.Type != (uint)filter.Type.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterType(Channel._GetDSPIdentifier(), operation.FilterId, (uint)filter.Type.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.IsEnabled != filter.Enable.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterEnable(Channel._GetDSPIdentifier(), operation.FilterId, filter.Enable.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.FrequencyA != filter.FrequencyA.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterFrequency(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.Low, (float)filter.FrequencyA.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.FrequencyB != filter.FrequencyB.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterFrequency(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.High, (float)filter.FrequencyB.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.GainA != filter.GainA.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterGain(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.Low, (float)filter.GainA.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.GainB != filter.GainB.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterGain(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.High, (float)filter.GainB.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.SlopeA != filter.SlopeA.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterSlope(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.Low, (float)filter.SlopeA.EditableState));
                hasCommandBeenSent = true;
            }
            if(operation.SlopeB != filter.SlopeB.EditableState) {
                Channel.Module.Amplifier.InvokeCommand(new SetFilterSlope(Channel._GetDSPIdentifier(), operation.FilterId, DualRaisedCosineShelfIdentifier.High, (float)filter.SlopeB.EditableState));
                hasCommandBeenSent = true;
            }
            return hasCommandBeenSent;
        }
        internal Boolean _UpdateInputEqualizerGainOperationHandler(UpdateGain operation) {
            // The device value is coerced first, so it is compared in the form the local component
            // would hold it.
            double gain = Gain.StateDetails.Coercer.Coerce(operation.Gain, Gain);
            EditableMultiComponent<double> component = (EditableMultiComponent<double>)Gain;
            // Remote wins here. A different coerced gain becomes the base value when there are no
            // merged components, or when the preview of gain as base already gives gain. Otherwise
            // the difference from the current combined value is tried as base, and if that preview
            // does not give gain either, the local combined value is sent back to the device.
            if(CheckMustSynchronizeFromRemote()) {
                if(gain != component.EditableState) {
                    if(component.MergedComponents.Count() != 0 && component.PreviewEditableState(gain) != gain) {
                        if(component.PreviewEditableState(gain - component.EditableState) != gain) {
                            Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)component.EditableState));
                        } else {
                            component.BaseEditableState = (gain - component.EditableState);
                        }
                    } else {
                        component.BaseEditableState = gain;
                    }
                }
            } else {
                // Local state wins here. Values equal under IsEqual at 6 need nothing. When
                // EditableState equals BaseEditableState, the difference is reported and parked.
                // Otherwise the local combined value is pushed to the device instead.
                if(component.EditableState.IsEqual(gain, 6)) {
                    return true;
                }
                if(component.EditableState.IsEqual(component.BaseEditableState, 6)) {
                    Channel.Module.Amplifier._ReportDesynchronization("Input EQ gain", component.EditableState, gain);
                    m_PendingUpdateGainOperation = operation;
                } else {
                    Channel.Module.Amplifier.InvokeCommand(new SetGain(Channel._GetDSPIdentifier(), (float)component.EditableState));
                }
            }
            return true;
        }
        internal Boolean _UpdateInputEqualizerDelayOperationHandler(UpdateDelay operation) {
            // Follows the same rules as the gain handler, except that SetDelay receives a double.
            EditableMultiComponent<double> component = (EditableMultiComponent<double>)Delay;
            double delay = component.StateDetails.Coercer.Coerce(operation.Delay, component);
            if(CheckMustSynchronizeFromRemote()) {
                if(delay != component.EditableState) {
                    if(component.MergedComponents.Count() != 0 && component.PreviewEditableState(delay) != delay) {
                        if(component.PreviewEditableState(delay - component.EditableState) != delay) {
                            Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), component.EditableState));
                        } else {
                            component.BaseEditableState = delay - component.EditableState;
                        }
                    } else {
                        component.BaseEditableState = delay;
                    }
                }
            } else {
                if(component.EditableState.IsEqual(delay, 6)) {
                    return true;
                }
                if(component.EditableState.IsEqual(component.BaseEditableState, 6)) {
                    Channel.Module.Amplifier._ReportDesynchronization("Input EQ delay", component.EditableState, delay);
                    m_PendingUpdateDelayOperation = operation;
                } else {
                    Channel.Module.Amplifier.InvokeCommand(new SetDelay(Channel._GetDSPIdentifier(), component.EditableState));
                }
            }
            return true;
        }
        /// <summary>
        /// Modes are mapped to the editable layers by position. A missing entry yields the enum's
        /// default value, and any value not defined in LayerMode becomes GroupsBypass. When remote
        /// wins, each layer takes its mode. Otherwise every differing layer is reported, and the
        /// whole operation is parked if at least one differs.
        /// </summary>
        internal Boolean _UpdateInputEqualizerLayersModesOperationHandler(UpdateLayersModes operation) {
            if(CheckMustSynchronizeFromRemote()) {
                Int32 layerIndex = 0;
                foreach(KDSPInputEqualizerEditableLayer editableLayer in Layers.Where(l => l is KDSPInputEqualizerEditableLayer)) {
                    LayerMode layerMode = operation.Modes.ElementAtOrDefault(layerIndex);
                    if(!Enum.IsDefined(typeof(LayerMode), layerMode)) {
                        layerMode = LayerMode.GroupsBypass;
                    }
                    editableLayer.SetMode(layerMode);
                    layerIndex++;
                }
            } else {
                bool hasManyDesynchronizations = false;
                Int32 layerIndex = 0;
                foreach(KDSPInputEqualizerEditableLayer item in Layers.OfType<KDSPInputEqualizerEditableLayer>()) {
                    LayerMode layerMode = operation.Modes.ElementAtOrDefault(layerIndex);
                    if(!Enum.IsDefined(typeof(LayerMode), layerMode)) {
                        layerMode = LayerMode.GroupsBypass;
                    }
                    if(item.Mode.EditableState != layerMode) {
                        Channel.Module.Amplifier._ReportDesynchronization("Input EQ layer " + layerIndex.ToString() + " mode", item.Mode.EditableState, layerMode);
                        hasManyDesynchronizations = true;
                    }
                    layerIndex++;
                }
                if(hasManyDesynchronizations) {
                    m_PendingUpdateLayerModesOperation = operation;
                }
            }
            return true;
        }
        /// <summary>
        /// Resends a rejected command under the same conditions as _ReportCommandFailed, but reads
        /// the parent through Channel. Always returns true.
        /// </summary>
        internal Boolean _ReportRejectOperationHandler(ReportReject operation) {
            BaseInputEqualizerCommand inputEqualizerCommand = operation.Command as BaseInputEqualizerCommand;
            if(Channel.Module.Amplifier.IsLinkActive && inputEqualizerCommand != null && inputEqualizerCommand.Channel == Channel._GetDSPIdentifier() && Channel.Module.Amplifier.CanInvokeCommand(operation.Command)) {
                ThreadPool.QueueUserWorkItem(obj => {
                    Channel.Module.Amplifier.InvokeCommand((Command)obj, m_InvokeDelay);
                }, inputEqualizerCommand);
            }
            return true;
        }

        /// <summary>
        /// Replays parked operations in the order filters, layer modes, delay, gain, each taking
        /// the remote-wins branch. ToArray takes a snapshot because the list is cleared afterwards.
        /// The finally block resets the flag and clears the cache even if a handler throws, for
        /// example on a filter cap, so parked operations are dropped in that case too.
        /// </summary>
        internal void _ForceSynchronizeFromCachedRemote() {
            m_ForceMustSynchronizeFromRemote = true;
            try {
                foreach(UpdateFilter filterOperation in m_PendingUpdateFilterOperations.ToArray()) {
                    _UpdateInputEqualizerFilterOperationHandler(filterOperation);
                }
                if(m_PendingUpdateLayerModesOperation != null) {
                    _UpdateInputEqualizerLayersModesOperationHandler(m_PendingUpdateLayerModesOperation);
                }
                if(m_PendingUpdateDelayOperation != null) {
                    _UpdateInputEqualizerDelayOperationHandler(m_PendingUpdateDelayOperation);
                }
                if(m_PendingUpdateGainOperation != null) {
                    _UpdateInputEqualizerGainOperationHandler(m_PendingUpdateGainOperation);
                }
            } finally {
                m_ForceMustSynchronizeFromRemote = false;

                _ClearSynchronizeCache();
            }
        }
        /// <summary>
        /// Called after a forced replay and on link down, so parked operations never outlive
        /// either.
        /// </summary>
        internal void _ClearSynchronizeCache() {
            m_PendingUpdateFilterOperations.Clear();
            m_PendingUpdateLayerModesOperation = null;
            m_PendingUpdateDelayOperation = null;
            m_PendingUpdateGainOperation = null;
        }
    }
}
