/*
 * Extends the K-series amplifier start-up sequence for the DSP model by reacting to each
 * successful inner command and appending follow-up queries. A status reply records whether the
 * hardware is on, and that flag gates every later firmware-based and group-based step, so status
 * must be handled before the information reply. The firmware version from the information reply
 * decides which input equalizer, custom FIR and IEC 60849 queries are queued. Custom FIR taps are
 * downloaded only when a device CRC differs from the local one. Group records are turned into
 * AdvancedGroupData, compared with existing entities, and completed by a later GetFilters reply
 * through a generation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Common.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.Network;

namespace DalroVio.Audio.Models.KDSPSeries
{
    internal class KDSPAmplifierInitializationCommand : KAmplifierInitializationCommand
    {
        /// <summary>
        /// The constructor only accepts a KDSPAmplifier, so this cast of the base amplifier holds
        /// for every instance.
        /// </summary>
        protected new KDSPAmplifier Amplifier => (KDSPAmplifier)base.Amplifier;

        /// <summary>
        /// Hardware-on state from the latest UpdateStatus. It stays false until a status arrives,
        /// so an information or groups reply seen earlier adds no commands.
        /// </summary>
        private bool m_IsOn;
        /// <summary>
        /// Tap counts reported by UpdateCustomFilterParameters, kept per channel until the matching
        /// CRC reply needs them to request the taps. A channel whose parameters reported zero taps
        /// keeps its default of 0.
        /// </summary>
        private int m_TapsCountChannel1;
        private int m_TapsCountChannel2;

        public KDSPAmplifierInitializationCommand(KDSPAmplifier amplifier, params Command[] commands)
            : base(amplifier, commands)
        {
            m_IsOn = false;
        }

        /// <summary>
        /// The base handler runs first, then the operation type selects the follow-up. Each Add
        /// appends to this command's queue, so commands run in the order they are added here.
        /// </summary>
        protected override void OnInnerCommandSucceeded(int index, Command command, Operation operation)
        {
            base.OnInnerCommandSucceeded(index, command, operation);

            if (operation is UpdateStatus updateStatusOperation)
            {
                // The status is cast directly, so a status of any other type throws
                // InvalidCastException here.
                var updatedStatus = (AdvancedAudioDeviceStatus)updateStatusOperation.Status;
                m_IsOn = updatedStatus.IsHardwareOn;
            }
            else if (operation is UpdateInformation updateInformationOperation)
            {
                if (!m_IsOn)
                {
                    return;
                }

                // Both conditions must hold: the model must be able to parse firmware strings, and
                // the parse must return a value. Otherwise nothing is queued.
                if (!(Amplifier.Model is IProvideFwVersionParse modelProvideFwVersionParse)
                    || !(modelProvideFwVersionParse.ParseFirmwareVersion(updateInformationOperation.FirmwareVersionString) is {} fwVersion))
                {
                    return;
                }

                var version = fwVersion.Version;
                // The three thresholds are tested independently. Firmware at or above all three
                // queues, in order, the input equalizer subcommands for both channels, two custom
                // filter parameter reads, two GetParameters and one GetReadings.
                if (version >= KDSPAmplifier.SupportsInputEqualizerKDSPFirmwareVersion)
                {
                    foreach (var subCommand in ((KDSPChannel)Amplifier.Modules[0].Channels[0]).InputEqualizer._GetInitializationSubCommands())
                    {
                        Add(subCommand);
                    }
                    
                    foreach (var subCommand in ((KDSPChannel)Amplifier.Modules[0].Channels[1]).InputEqualizer._GetInitializationSubCommands())
                    {
                        Add(subCommand);
                    }
                }
                    
                if (version >= KDSPAmplifier.SupportsCustomFIRFilterKDSPFirmwareVersion)
                {
                    // The flag is true when the firmware also reaches the enhanced custom FIR
                    // threshold, so one version value selects the request form for both channels.
                    Add(new GetCustomFilterParameters(DSPChannelIdentifier.Channel1, (version >= KDSPAmplifier.SupportsEnhancedCustomFIRFeaturesKDSPFirmwareVersion)));
                    Add(new GetCustomFilterParameters(DSPChannelIdentifier.Channel2, (version >= KDSPAmplifier.SupportsEnhancedCustomFIRFeaturesKDSPFirmwareVersion)));
                }

                if (version >= KDSPAmplifier.SupportsIEC60849AndGlobalDelayKDSPFirmwareVersion)
                {
                    Add(new GetParameters(DSPChannelIdentifier.Channel1));
                    Add(new GetParameters(DSPChannelIdentifier.Channel2));
                    Add(new GetReadings());
                }
            }

            else if (operation is UpdateEnabledFilters updateEnabledFilters)
            {
                // Channel1 maps to Channels[0] and Channel2 to Channels[1] of the first module.
                // Any other channel value queues nothing.
                if (updateEnabledFilters.Channel == DSPChannelIdentifier.Channel1)
                {
                    AddGetFiltersCommands(updateEnabledFilters.Channel, ((KDSPChannel)Amplifier.Modules[0].Channels[0]).InputEqualizer.GetEnabledFiltersIds(), updateEnabledFilters.AvailableFilters);
                }
                else if (updateEnabledFilters.Channel == DSPChannelIdentifier.Channel2)
                {
                    AddGetFiltersCommands(updateEnabledFilters.Channel, ((KDSPChannel)Amplifier.Modules[0].Channels[1]).InputEqualizer.GetEnabledFiltersIds(), updateEnabledFilters.AvailableFilters);
                }
            }

            else if (operation is UpdateCustomFilterParameters updateCustomFilterParameters)
            {
                // A count of zero means no custom filter to check. No CRC request is made and the
                // stored count is left unchanged.
                if (updateCustomFilterParameters.TapsCount > 0)
                {
                    if (updateCustomFilterParameters.Channel == DSPChannelIdentifier.Channel1)
                    {
                        m_TapsCountChannel1 = updateCustomFilterParameters.TapsCount;
                        Add(new GetCustomFilterTapsCRC(DSPChannelIdentifier.Channel1, updateCustomFilterParameters.TapsCount));
                    }
                    else if (updateCustomFilterParameters.Channel == DSPChannelIdentifier.Channel2)
                    {
                        m_TapsCountChannel2 = updateCustomFilterParameters.TapsCount;
                        Add(new GetCustomFilterTapsCRC(DSPChannelIdentifier.Channel2, updateCustomFilterParameters.TapsCount));
                    }
                }
            }

            else if (operation is UpdateCustomFilterTapsCRC updateCustomFilterTaps)
            {
                if (updateCustomFilterTaps.Channel == DSPChannelIdentifier.Channel1)
                {
                    // The CRC of the locally held taps is compared with the device CRC. The taps
                    // are fetched only on a mismatch, using the count saved from the earlier
                    // parameters reply.
                    if (((KDSPChannel)Amplifier.Modules[0].Channels[0]).OutputEqualizer.Layer.CustomFIR.ComputeTapsCRC() != updateCustomFilterTaps.CRC)
                    {
                        Add(new GetCustomFilterTaps(DSPChannelIdentifier.Channel1, m_TapsCountChannel1));
                    }
                }
                else if (updateCustomFilterTaps.Channel == DSPChannelIdentifier.Channel2)
                {
                    if (((KDSPChannel)Amplifier.Modules[0].Channels[1]).OutputEqualizer.Layer.CustomFIR.ComputeTapsCRC() != updateCustomFilterTaps.CRC)
                    {
                        Add(new GetCustomFilterTaps(DSPChannelIdentifier.Channel2, m_TapsCountChannel2));
                    }
                }
            }
        }

        /// <summary>
        /// Decides which filter ids to fetch and queues one GetFilter per id. When local enabled
        /// ids exist, the remote ids are merged into the sorted local list. Otherwise the remote
        /// ids are used exactly as received. For example, an empty local list and remote ids {5, 2}
        /// queue GetFilter 5, then GetFilter 2.
        /// </summary>
        private void AddGetFiltersCommands(DSPChannelIdentifier identifier, IEnumerable<uint> localEnabledFilters, IEnumerable<uint> remoteEnabledFilters)
        {
            IList<uint> enabledFiltersIds = localEnabledFilters.AsList().AsSortedList(true);
            if (enabledFiltersIds.Count > 0)
            {
                enabledFiltersIds = enabledFiltersIds.MergeSort(remoteEnabledFilters.AsList(), true);
            }
            else
            {
                IList<uint> filtersIdsToRestore = new List<uint>(remoteEnabledFilters);
                enabledFiltersIds = filtersIdsToRestore;
            }

            foreach (uint filterId in enabledFiltersIds)
            {
                Add(new GetFilter(identifier, filterId));
            }
        }

        /// <summary>
        /// For advanced group data, builds a map from group filter slot to device filter id,
        /// skipping empty slots. That map is merged into the channel's input equalizer register
        /// under the entity id string. For example, slots 0 and 3 holding device filters 12 and 40
        /// give {0:12, 3:40}. Any channel other than Channel1 is routed to Channels[1].
        /// </summary>
        protected override void OnEntityRetrieved(IEntity entity, EntityData data)
        {
            if (data is AdvancedGroupData advancedData)
            {
                Dictionary<uint, uint> groupAssociationRegister = new Dictionary<uint, uint>();
                foreach (var filterData in advancedData.Filters.Where(x => x != null))
                {
                    groupAssociationRegister[filterData.GroupFilterId] = filterData.FilterId;
                }

                ((KDSPChannel)(advancedData.Channel == ChannelIdentifier.Channel1 ? Amplifier.Modules[0].Channels[0] : Amplifier.Modules[0].Channels[1])).InputEqualizer.MergeToAssociationRegister(entity.Id.ToString(), groupAssociationRegister);
            }

            base.OnEntityRetrieved(entity, data);
        }

        /// <summary>
        /// Group slots are read only when the grouping version matches the supported one and the
        /// hardware is on. Each active slot gets a GetGroupData inserted directly after the current
        /// command, so group records are read before commands queued earlier.
        /// </summary>
        protected override void OnGroupsDataRetrieved(UpdateGroupsData operation)
        {
            if (operation.Parameters.Version.Equals(KAmplifier.SupportedGroupingVersion) && m_IsOn)
            {
                if (operation.Channel == ChannelIdentifier.Channel1)
                {
                    var groupStack = operation.Parameters.ActiveSlots.ToScrambled();

                    foreach (ushort index in groupStack)
                    {
                        AddAfterCurrent(new GetGroupData(operation.Channel, index));
                    }
                }
                else if (operation.Channel == ChannelIdentifier.Channel2)
                {
                    var groupStack = operation.Parameters.ActiveSlots.ToScrambled();

                    foreach (ushort index in groupStack)
                    {
                        AddAfterCurrent(new GetGroupData(operation.Channel, index));
                    }
                }
            }
        }

        /// <summary>
        /// Replies to both group reads and filter reads are routed through the group data handling
        /// of the base class.
        /// </summary>
        protected override bool ContainsGroupData(Command command, Operation operation)
        {
            return (command is GetGroupData) || (command is GetFilters);
        }
        
        /// <summary>
        /// A GetGroupData reply is expected as an aggregated operation. Its first element holds
        /// base group data, its second holds filter entries, and the rest include UpdateFilterCRC
        /// results. Any other shape leaves data null and returns false. Replies to other commands
        /// are handled by the base class.
        /// </summary>
        protected override bool TryExtractData(Operation operation, out EntityData data)
        {
            if (operation.Command is GetGroupData)
            {
                if (operation is AggregatedOperation aggregatedOperation)
                {
                    UpdateBaseGroupData baseData = aggregatedOperation.Operations.First() as UpdateBaseGroupData;
                    UpdateGroupFiltersData filterData = aggregatedOperation.Operations.ElementAt(1) as UpdateGroupFiltersData;
    
                    if (baseData != null && filterData != null)
                    {
                        string modelId = GetModelId(baseData.Parameters.GroupType);
    
                        List<FilterData> filtersData = new List<FilterData>();
                        // A fixed 96-slot list is built in which the index is the slot in the
                        // group, and empty slots stay null. Later code relies on the nulls and
                        // filters them out.
                        for (uint i = 0; i < 96; ++i)
                        {
                            filtersData.Add(null);
                        }
    
                        IList<GroupFilterEntry> groupFilterEntries = filterData.Parameters.FilterEntries.AsList();
                        for (int i = 0; i < groupFilterEntries.Count; ++i)
                        {
                            if (groupFilterEntries[i] != null)
                            {
                                // A per-iteration copy is captured by the predicate. First throws
                                // InvalidOperationException when no UpdateFilterCRC carries this
                                // entry's filter id.
                                var localI = i;
                                UpdateFilterCRC filterCRCOperation = aggregatedOperation.Operations.First(o => (o is UpdateFilterCRC) && ((UpdateFilterCRC)o).FilterId.Equals(groupFilterEntries[localI].FilterId)) as UpdateFilterCRC;
                                filtersData[i] = new FilterData((uint)i, groupFilterEntries[i].FilterId, groupFilterEntries[i].LayerId, filterCRCOperation.CRC);
                            }
                        }
    
                        // An empty or null model id means the group type is not recognised, so the
                        // method falls through and returns false with data set to null.
                        if (!string.IsNullOrEmpty(modelId))
                        {
                            // Output attenuation is stored negated. A device value of 6 becomes -6
                            // in the group data.
                            data = new AdvancedGroupData(baseData.Parameters.Id, modelId, baseData.Channel, baseData.Parameters.Name, baseData.Parameters.Mute, -baseData.Parameters.OutputAttenuation, baseData.Parameters.Gain, baseData.Parameters.Delay, filtersData);
                            return true;
                        }
                    }
                }
            }
            else
            {
                return base.TryExtractData(operation, out data);
            }
    
            data = null;
            return false;
        }
    
        /// <summary>
        /// Advanced groups map to the advanced group id. Every other type is resolved by the base
        /// class, and an unresolved type leads TryExtractData to reject the record.
        /// </summary>
        protected override string GetModelId(GroupDataType groupType)
        {
            if (groupType == GroupDataType.Advanced)
            {
                return GroupUniqueIds.AdvancedGroup;
            }
    
            return base.GetModelId(groupType);
        }
    
        /// <summary>
        /// Only advanced group entities get a pending token, and the data is then assumed to be
        /// AdvancedGroupData. Other entities get null.
        /// </summary>
        protected override GenerationToken CreatePendingGenerationToken(EntityGenerationEntry entry, EntityData data)
        {
            if (!(entry.Entity is IAdvancedGroup))
            {
                return null;
            }
    
            return new AdvancedGroupGenerationToken(entry, (AdvancedGroupData)data);
        }
    
        /// <summary>
        /// Decides whether an existing advanced group already matches the device record. Mute, gain
        /// and delay are compared after passing the device values through each property's own
        /// coercer, and the name must match exactly. Then the non-null filter count must equal the
        /// equalizer's count, and each filter's CRC must match. For example, 3 stored filters
        /// against an equalizer holding 4 returns false.
        /// </summary>
        protected override bool IsProperEntity(IEntity entity, EntityData data)
        {
            if (entity is IAdvancedGroup advancedGroup)
            {
                if (!(data is AdvancedGroupData advancedData))
                {
                    return false;
                }
    
                if (!advancedGroup.Mute.EditableState.Equals(advancedGroup.Mute.StateDetails.Coercer.Coerce(advancedData.IsMuted, advancedGroup.Mute))
                    || !advancedGroup.Name.Equals(advancedData.Name)
                    || !advancedGroup.Equalizer.Gain.EditableState.Equals(advancedGroup.Equalizer.Gain.StateDetails.Coercer.Coerce(advancedData.Gain, advancedGroup.Equalizer.Gain))
                    || !advancedGroup.Equalizer.Delay.EditableState.Equals(advancedGroup.Equalizer.Delay.StateDetails.Coercer.Coerce(advancedData.Delay, advancedGroup.Equalizer.Delay)))
                {
                    return false;
                }
    
                var datafilters = advancedData.Filters.Where(f => f != null).AsList();
                if(datafilters.Count == advancedGroup.Equalizer.GetFiltersCount())
                {   
                    foreach (var storedFilterData in datafilters)
                    {
                        var localFilterData = storedFilterData;
                        // The local filter is found by Index equal to the group slot. A missing
                        // filter or a different CRC rejects the entity.
                        if (!advancedGroup.Equalizer.TryGetFilter<DualRaisedCosineShelfFilter>(f => f.Index == localFilterData.GroupFilterId, out var filter) || filter.ComputeCRC() != storedFilterData.CRC)
                        {
                            return false;
                        }
                    }
                    return true;
                }

                return false;

            }
            else
            {
                return base.IsProperEntity(entity, data);
            }
        }
    
        /// <summary>
        /// Base data is applied first, and only its success lets gain and delay be set here. An
        /// advanced group paired with non-advanced data returns false. A non-advanced entity
        /// returns true with the base's completion flag.
        /// </summary>
        protected override bool SetEntityData(IEntity entity, EntityData data, out bool isFullyGenerated)
        {
            if (base.SetEntityData(entity, data, out isFullyGenerated))
            {
                if (entity is IAdvancedGroup advancedGroup)
                {
                    if (data is AdvancedGroupData advancedData)
                    {
                        advancedGroup.Equalizer.Gain.EditableState = advancedData.Gain;
                        advancedGroup.Equalizer.Delay.EditableState = advancedData.Delay;
    
                        var filterIndexes = advancedData.Filters.Where(f => f != null).Select(e => e.FilterId).ToArray();
                        // While filters are not part of the model hierarchy, we handle them through a stronghold command (GetFilters).
                        if (filterIndexes.Length > 0)
                        {
                            // The filters are read as the very next command, so the generation
                            // token can complete this entity from that reply.
                            AddAsNext(new GetFilters(advancedData.Channel.AsDSPChannel(), filterIndexes));
    
                            // Child models completion and Parent model completion in KDSPSeries are disjointed. When
                            // filters are missing, the generation phase is not complete and should not be treated to be.
                            isFullyGenerated = false;
                        }
                        else
                        {
                            isFullyGenerated = true;
                        }
    
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
    
            return false;
        }
    
        ////////////////////////////////////////////////////////////////
        // AdvancedGroupData
        ////////////////////////////////////////////////////////////////
        protected class AdvancedGroupData : BasicGroupData
        {
            public float Gain { get; private set; }
            public float Delay { get; private set; }
            /// <summary>
            /// Holds the 96 slots built in TryExtractData, with null for empty slots and the
            /// position equal to the group slot.
            /// </summary>
            public IEnumerable<FilterData> Filters { get; private set; }
    
            public AdvancedGroupData(Guid id, string modelId, ChannelIdentifier channel, string name, bool isMuted, double outputAttenuation, float gain, float delay, IEnumerable<FilterData> filters)
                : base(id, modelId, channel, name, isMuted, outputAttenuation)
            {
                Gain = gain;
                Delay = delay;
                Filters = filters;
            }
        }
    
        ////////////////////////////////////////////////////////////////
        // AdvancedGroupGenerationToken
        ////////////////////////////////////////////////////////////////
        private class AdvancedGroupGenerationToken : GenerationToken
        {
            private new AdvancedGroupData Data => (AdvancedGroupData)base.Data;
    
            public AdvancedGroupGenerationToken(EntityGenerationEntry entry, AdvancedGroupData data)
                : base(entry, data)
            {
            }
    
            /// <summary>
            /// Completes an advanced group from the aggregated GetFilters reply. Each UpdateFilter
            /// is matched to its FilterData by device filter id, then its layer and slot filter
            /// receive the reported state. The loop stops at the first ReportReject, and filters
            /// applied before it stay applied. Any aggregated reply returns true, even when nothing
            /// matched.
            /// </summary>
            public override bool TryCompleteGeneration(Operation operation)
            {
                if (operation is AggregatedOperation aggregatedOperation)
                {
                    IAdvancedGroup advancedGroup = (IAdvancedGroup)Entry.Entity;
    
                    foreach (Operation o in aggregatedOperation.Operations)
                    {
                        if (o is UpdateFilter updateFilter)
                        {
                            FilterData filterData = Data.Filters.FirstOrDefault(f => f != null && updateFilter.FilterId.Equals(f.FilterId));
                            if (filterData != null)
                            {
                                // ElementAtOrDefault yields null when LayerId is past the last
                                // layer, so such filters are skipped.
                                DynamicLayer filterLayer = (DynamicLayer)advancedGroup.Equalizer.Layers.ElementAtOrDefault(filterData.LayerId);
                                if (filterLayer != null)
                                {
                                    // The sub-item key is built from the slot. Slot 7, for
                                    // example, gives "filters.7", and a missing item or another
                                    // type is skipped.
                                    DualRaisedCosineShelfFilter filter = filterLayer.GetDefaultSubItem("filters." + filterData.GroupFilterId) as DualRaisedCosineShelfFilter;
                                    if (filter != null)
                                    {
                                        filter.SetFilterState((Audio.Common.Filters.Enums.DualRaisedCosineShelfType)updateFilter.Type, updateFilter.FrequencyA, updateFilter.FrequencyB, updateFilter.GainA, updateFilter.GainB, updateFilter.SlopeA, updateFilter.SlopeB, updateFilter.IsEnabled);
                                    }
                                }
                            }
                        }
                        else if (o is ReportReject)
                        {
                            break;
                        }
                    }
                    return true;
                }
                return false;
            }
        }
    
        ////////////////////////////////////////////////////////////////
        // FilterData
        ////////////////////////////////////////////////////////////////
        protected class FilterData
        {
            /// <summary>
            /// GroupFilterId is the slot index (0 to 95) within the group, and FilterId is the
            /// device-wide filter id. LayerId indexes the group equalizer's layers, and CRC is the
            /// device value compared against ComputeCRC.
            /// </summary>
            public uint GroupFilterId { get; private set; }
            public uint FilterId { get; private set; }
            public ushort LayerId { get; private set; }
            public ushort CRC { get; private set; }
    
            public FilterData(uint groupFilterId, uint filterId, ushort layerId, ushort crc)
            {
                GroupFilterId = groupFilterId;
                FilterId = filterId;
                LayerId = layerId;
                CRC = crc;
            }
    
            public override string ToString()
            {
                // For slot 3 holding filter 40 with CRC 1234 on layer 1, this gives "Filter 3 (40,
                // 1234) @ Layer 1".
                return $"Filter {GroupFilterId} ({FilterId}, {CRC}) @ Layer {LayerId}";
            }
        }
    }
}
