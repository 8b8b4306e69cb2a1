/*
 * Resolves group entities for this device from group status operations through an external entity
 * generator, and drives the device's preset list, load, save, delete, import and lock handling
 * through device commands. TryRetrieveEntity gets a generator from GeneratorNeeded subscribers and
 * turns an UpdateGetGroupStruct into basic or advanced group data. It then finds, checks or
 * creates the matching group entity and adds this device to the group's members. An advanced group
 * whose generation stays open is held in m_PendingGenerationToken and finished on a later call,
 * using the FiltersOperations current at that time. Preset commands map a user slot to a device
 * slot by adding 2, and the list parsed from the device is cached in m_PresetEntryList for lock
 * checks and import passwords.
 */
using Newtonsoft.Json;

using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.DSP4.Localization;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.Threading;
using DalroVio.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Models.Groups;
using System.Text;
using System.Threading;

using DSP4 = DalroVio.Audio.Models.DSP4;

using DalroVio.Entities.Windows;
using IProvideOverallMute = DalroVio.Entities.Interfaces.IProvideOverallMute;
namespace DalroVio.Audio.Models.DSP4;

public partial class DSP4 : SynchronizableEntity, IFeatureable, IPresetManageable, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement,
    ISupportOutputVoltageLevel, IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo, ISupportPresetModified, ISupportInputProcessing,
    IGroupOverview, IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain, IProvideOverallDelay,
    IAdvancedGroupWrappable, IBasicGroupWrappable, ISupportAuxPresetCommand, IProvideRoleInfo, IMonitorable,
    ILogMeasures, ISupportChannelAvailability, IProvideMainMute,
    IProvideWaysCount, IHaveDspLoadLimitations, ISupportBypassInputEq, IProvideWsMutes, IProvideDelayOnLoadingPreset
{
    #region IEntityGeneratorQuerier Members

    /// <summary>
    /// With a pending token, the token tests the operation first: if it does not complete, the call
    /// returns false and the token stays for a later operation. If it completes but the generator
    /// cannot finish, the lookup below runs again with the token's data. Without a token, only
    /// operations TryExtractData accepts go on. The loop repeats while a lookup reports an aborted
    /// generation. A pending entry that is not an advanced group gets no token; its generation is
    /// aborted and the call returns false.
    /// </summary>
    private bool TryRetrieveEntity(Operation operation, out IEntity entity)
    {
        entity = null;

        // The field is read once so every check below works on the same token.
        AdvancedGroupGenerationToken t = m_PendingGenerationToken;
        EntityData data;
        bool reEvaluate;

        if (TryGetGenerator(out IEntityGenerator generator))
        {
            if (t is not null)
            {
                // Copies the current filter operations into the token before it judges whether
                // this operation completes the group.
                t.FiltersOperations = [.. FiltersOperations];

                if (t.TryCompleteGeneration(operation))
                {
                    // The token is cleared before completion is attempted, so a failed completion
                    // falls through to a fresh lookup instead of reusing it.
                    m_PendingGenerationToken = null;

                    if (TryCompleteGeneration(generator, t.Entry, out reEvaluate))
                    {
                        OnEntityRetrieved(t.Entry.Entity, t.Data);
                        entity = t.Entry.Entity;
                        return true;
                    }

                    data = t.Data;
                }
                else
                {
                    return false;
                }
            }
            else if (!TryExtractData(operation, out data))
            {
                return false;
            }

            do
            {
                if (TryGetGenerationEntry(generator, data, out EntityGenerationEntry entry, out reEvaluate))
                {
                    entity = entry.Entity;

                    if (entry.IsPending)
                    {
                        m_PendingGenerationToken = t = CreatePendingGenerationToken(entry, data);

                        if (t is null)
                        {
                            if (!generator.TryAbortGeneration(entry.Entity.Id))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Re-runs with the new token against the same operation, so true comes
                            // back only if this operation already completes the group.
                            return TryRetrieveEntity(operation, out entity);
                        }
                    }
                    else
                    {
                        OnEntityRetrieved(entity, data);
                        return true;
                    }
                }
            }
            while (reEvaluate);
        }
        return false;
    }

    /// <summary>
    /// Raises GeneratorNeeded synchronously with one shared args object. Success requires that,
    /// after every subscriber has run, Handled is set and Generator is non-null.
    /// </summary>
    public bool TryGetGenerator(out IEntityGenerator generator)
    {
        // The handler is copied to a local so the null check and the call use the same delegate.
        EventHandler<EntityGeneratorNeededEventArgs> handler = GeneratorNeeded;

        if(handler is not null)
        {
            EntityGeneratorNeededEventArgs args = new();
            handler(this, args);

            if(args.Handled && args.Generator is not null)
            {
                generator = args.Generator;
                return true;
            }
        }

        generator = null;
        return false;
    }

    /// <summary>
    /// On failure the generation is aborted and reEvaluate tells the caller to look the entry up
    /// again.
    /// </summary>
    private bool TryCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, out bool reEvaluate)
    {
        reEvaluate = false;

        if (generator.TryCompleteGeneration(entry.Entity.Id))
        {
            return true;
        }

        generator.TryAbortGeneration(entry.Entity.Id);
        reEvaluate = true;
        return false;
    }

    /// <summary>
    /// Only UpdateGetGroupStruct yields data. Advanced groups get 96 filter slots. Grouped filter
    /// operations with the same group id fill them from slot 0 in FiltersOperations order. For
    /// example, three matches fill slots 0 to 2 with indexes 0, 1 and 2, and the rest stay null.
    /// </summary>
    protected virtual bool TryExtractData(Operation operation, out EntityData data)
    {
        if (operation is UpdateGetGroupStruct updateBaseGroupData)
        {
            if (updateBaseGroupData.TypeAdvanced)
            {
                List<FilterData> filterModels = [];

                for(uint i = 0; i < 96; i++)
                {
                    filterModels.Add(null);
                }

                List<UpdateGetDSP4GroupFilter> filterUpdates = [.. FiltersOperations
                    .Where(c => c.IsGrouped && updateBaseGroupData.GroupId == c.GroupId)];

                for (int i = 0; i < filterUpdates.Count; i++)
                {
                    UpdateGetDSP4GroupFilter filterUpdate = filterUpdates.ElementAt(i);
                    // Each filled slot records its own index, the filter id and the layer id
                    // narrowed to ushort.
                    filterModels[i] = new FilterData((uint)i, filterUpdate.FilterId, (ushort)filterUpdate.LayerId, 0);
                }

                // Gain2 and Delay are narrowed to float. Both group kinds are tied to the MAIN
                // channel.
                data = new AdvancedGroupData(updateBaseGroupData.Guid, GroupUniqueIds.AdvancedGroup, ChannelIdentifier.MAIN, updateBaseGroupData.Name,
                    updateBaseGroupData.Mute, updateBaseGroupData.Gain1, (float)updateBaseGroupData.Gain2, (float)updateBaseGroupData.Delay, filterModels);
                return true;
            }

            // A basic group carries only name, mute and Gain1.
            data = new BasicGroupData(updateBaseGroupData.Guid, GroupUniqueIds.BasicGroup, ChannelIdentifier.MAIN,
                updateBaseGroupData.Name, updateBaseGroupData.Mute, updateBaseGroupData.Gain1);
            return true;

        }

        data = null;
        return false;
    }


    /// <summary>
    /// Returns null for any entity that is not an advanced group. For an advanced group, data must
    /// be AdvancedGroupData, or the cast throws InvalidCastException.
    /// </summary>
    protected AdvancedGroupGenerationToken CreatePendingGenerationToken(EntityGenerationEntry entry, EntityData data)
    {
        if (entry.Entity is not Audio.Common.Groups.IAdvancedGroup)
        {
            return null;
        }

        return new AdvancedGroupGenerationToken(entry, (AdvancedGroupData)data);
    }

    /// <summary>
    /// Looks up the entry by data id and model id, or starts its generation. A freshly started
    /// generation receives the data at once. An existing entry is awaited and compared with the
    /// data, then each of its conflicts in turn. An aborted one stops the search with reEvaluate
    /// set. If nothing matches, a forced new generation is started and filled. The result is true
    /// only when an entry is usable and no retry is needed.
    /// </summary>
    private bool TryGetGenerationEntry(IEntityGenerator generator, EntityData data, out EntityGenerationEntry entry, out bool reEvaluate)
    {
        reEvaluate = false;

        if (generator.TryGetEntryOrStartGeneration(data.Id, data.ModelId, out entry, out bool generationStarted))
        {
            if (generationStarted)
            {
                TrySetDataAndCompleteGeneration(generator, entry, data, out reEvaluate);
                return !reEvaluate;
            }

            if (CheckEntry(entry, data, out reEvaluate))
            {
                return true;
            }

            if (!reEvaluate)
            {
                // Iterates a copy of the first entry's conflicts, because entry itself is
                // overwritten by each conflict lookup.
                foreach (var conflictGuid in entry.Conflicts.ToArray())
                {
                    if (generator.TryGetEntry(conflictGuid, out entry))
                    {
                        if (CheckEntry(entry, data, out reEvaluate))
                        {
                            return true;
                        }

                        if (reEvaluate)
                        {
                            return false;
                        }
                    }
                }

                if (generator.TryStartGeneration(data.ModelId, data.Id, true, out entry, out bool newGeneration, null))
                {
                    if (newGeneration)
                    {
                        // Registers the device's group id as an alias of the new entity's id.
                        generator.TryAddAlias(data.Id, entry.Entity.Id);
                    }

                    TrySetDataAndCompleteGeneration(generator, entry, data, out reEvaluate);
                    return !reEvaluate;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Applies data to the entity. Fully generated entities are completed right away. Otherwise the
    /// generation is left open, and true is returned so the caller sees a pending entry. If the
    /// data cannot be applied, the generation is aborted and reEvaluate is set.
    /// </summary>
    private bool TrySetDataAndCompleteGeneration(IEntityGenerator generator, EntityGenerationEntry entry, EntityData data, out bool reEvaluate)
    {
        reEvaluate = false;
        if (SetEntityData(entry.Entity, data, out bool isCompleteGeneration))
        {
            return !isCompleteGeneration || TryCompleteGeneration(generator, entry, out reEvaluate);
        }

        generator.TryAbortGeneration(entry.Entity.Id);
        reEvaluate = true;
        return false;
    }

    /// <summary>
    /// Applies the basic fields first. Advanced groups also get equalizer gain and delay, and count
    /// as fully generated only when no filter slot is non-null. For example, data with two grouped
    /// filters gives an array of two ids, so isFullyGenerated is false and the generation stays
    /// pending. An advanced entity paired with non-advanced data returns false.
    /// </summary>
    protected virtual bool SetEntityData(IEntity entity, EntityData data, out bool isFullyGenerated)
    {
        if (BaseSetEntityData(entity, data, out isFullyGenerated))
        {
            Audio.Common.Groups.IAdvancedGroup advancedGroup = entity as Audio.Common.Groups.IAdvancedGroup;
            if (advancedGroup != null)
            {
                AdvancedGroupData advancedGroupData = data as AdvancedGroupData;
                if (advancedGroupData != null)
                {
                    advancedGroup.Equalizer.Gain.EditableState = advancedGroupData.Gain;
                    advancedGroup.Equalizer.Delay.EditableState = advancedGroupData.Delay;
                    var unavailableFilters = advancedGroupData.Filters.Where(f => f is not null).Select(e => e.FilterId).ToArray();
                    isFullyGenerated = unavailableFilters.Length == 0;
                    return true;
                }
            }
            else
                return true;
        }
        return false;
    }

    /// <summary>
    /// Succeeds only when the entity is an IBasicGroup and the data is BasicGroupData.
    /// OutputAttenuation goes to the gain component.
    /// </summary>
    protected virtual bool BaseSetEntityData(IEntity entity, EntityData data, out bool isFullyGenerated)
    {
        Audio.Common.Groups.IBasicGroup basicGroup = entity as Audio.Common.Groups.IBasicGroup;
        BasicGroupData basicGroupData = data as BasicGroupData;

        if (basicGroup is not null && basicGroupData is not null)
        {
            entity.Name = basicGroupData.Name;
            basicGroup.ProvideGain.EditableState = basicGroupData.OutputAttenuation;
            basicGroup.Mute.EditableState = basicGroupData.IsMuted;
            isFullyGenerated = true;
            return true;
        }

        isFullyGenerated = false;
        return false;
    }


    /// <summary>
    /// Adds this device to the group's members. Advanced entities need advanced data. Only
    /// non-advanced entities fall back to the basic check, so an advanced entity with basic data
    /// adds nothing.
    /// </summary>
    protected virtual void OnEntityRetrieved(IEntity entity, EntityData data)
    {
        Audio.Common.Groups.IAdvancedGroup advancedGroup = entity as Audio.Common.Groups.IAdvancedGroup;
        AdvancedGroupData advancedGroupData = data as AdvancedGroupData;

        if (advancedGroup != null && advancedGroupData != null)
        {
            advancedGroup.Members.TryAdd(this);
        }

        if (advancedGroup is null)
        {
            Audio.Common.Groups.IBasicGroup basicGroup = entity as Audio.Common.Groups.IBasicGroup;
            BasicGroupData basicGroupData = data as BasicGroupData;

            if (basicGroup != null && basicGroupData != null)
            {
                basicGroup.Members.TryAdd(this);
            }
        }
    }

    /// <summary>
    /// Waits up to five minutes for the entry's generation. A null wait result counts as not
    /// finished. Only an aborted entry asks for re-evaluation; one that merely timed out is still
    /// compared.
    /// </summary>
    private bool CheckEntry(EntityGenerationEntry entry, EntityData data, out bool reEvaluate)
    {
        reEvaluate = false;

        if (!entry.WaitGeneration(TimeSpan.FromMinutes(5)).GetValueOrDefault())
        {
            if (entry.IsAborted)
            {
                reEvaluate = true;
                return false;
            }
        }

        return CheckIsProperEntity(entry.Entity, data);
    }

    private bool CheckIsProperEntity(IEntity entity, EntityData data)
    {
        // The model id must match before the field values are compared.
        return entity.Model.UniqueId.Equals(data.ModelId) && IsProperEntity(entity, data);
    }

    /// <summary>
    /// Data values are passed through each component's coercer before comparison, so an entity that
    /// stored a coerced value still matches the raw device value. Gain is compared only for
    /// non-advanced groups. The name comparison is exact and case-sensitive.
    /// </summary>
    protected virtual bool IsProperEntity(IEntity entity, EntityData data)
    {
        if (entity is not Audio.Common.Groups.IBasicGroup basicGroup || data is not BasicGroupData basicGroupData)
        {
            return false;
        }
        
        if (entity is not Audio.Common.Groups.IAdvancedGroup)
        {
            double gain = basicGroup.ProvideGain.StateDetails.Coercer.Coerce(basicGroupData.OutputAttenuation);
            if (!basicGroup.ProvideGain.EditableState.Equals(gain))
            {
                return false;
            }
        }

        bool mute = basicGroup.Mute.StateDetails.Coercer.Coerce(basicGroupData.IsMuted);

        return basicGroup.Mute.EditableState.Equals(mute) && basicGroup.Name.Equals(basicGroupData.Name);
    }

    #endregion

    #region IPresetListed Members

    public void PresetList(MemoryTypeEnum memoryType)
    {
        // memoryType is ignored; the device's preset data is always requested.
        InvokeCommand(new GetPresetData());
    }

    public bool CanPresetList() => IsNotInitializing();

    public bool CanPlayPresetManager => true;

    #endregion

    #region IPresetLoadable Members   

    public void PresetLoad(int presetNumber)
    {
        // User preset numbers map to device slot number plus 2, so preset 0 loads slot 2. After
        // the load command, the custom FIR libraries are cleared.
        InvokeCommand(new LoadPresetAndReadValues((byte)(presetNumber + 2), 0), true);
        ClearAllFIRLibraries();
    }

    public void PresetLoad(PresetEntry preset)
    {
        InvokeCommand(new LoadPresetAndReadValues((byte)(preset.Id + 2), 0), true);
        ClearAllFIRLibraries();
    }

    /// <summary>
    /// Clears the custom FIR wrapper library on the pre-output equalizer and on every channel's
    /// output equalizer in every module.
    /// </summary>
    private void ClearAllFIRLibraries()
    {
        PreOutputEqualizer.ClearCustomFIRWrapperLibrary();
        foreach (var module in Modules)
        {
            foreach (var channel in module.Channels)
            {
                channel.OutputEqualizer.ClearCustomFIRWrapperLibrary();
            }
        }
    }

    public bool CanPresetLoad(int presetNumber) => true;

    #endregion

    #region IPresetDeletable Members

    public void OnPresetLoading(PresetEntry preset)
    {
    }

    public void OnPresetLoading(int presetNumber)
    {
    }

    public void OnPresetLoaded(PresetEntry preset, bool result)
    {
    }

    #endregion

    #region IPresetSaveable Members

    public void PresetSave(int presetNumber)
    {
        // Saves into a user entry named with the device's current remote preset name.
        PresetEntry entry = new(MemoryTypeEnum.User, (byte)presetNumber, string.Empty)
        {
            Name = CurrentPresetName.RemoteState
        };

        PresetSave(entry);
    }


    /// <summary>
    /// The lock flag is the inverse of IsEditable, and the current slot locking code is sent as the
    /// password. The first argument is 0 here, 255 for delete and empty imports, and 1 for imports
    /// with data. The StringBuilder capacity of 30 is only an initial size and does not shorten the
    /// name.
    /// </summary>
    public void PresetSave(PresetEntry entry)
    {
        bool internalLocking = !entry.IsEditable;

        var name = new StringBuilder(entry.Name, 30);
        InvokeCommand(new SavePresetData(0, (byte)(entry.Id + 2),
            entry.Id, true, name.ToString(), internalLocking, SlotLockingCode.RemoteState), true);
    }

    #endregion

    #region IPresetModifyEventPublisher Members

    public void OnPresetSaving(PresetEntry preset)
    {
    }

    public void OnPresetSaving(int presetNumber)
    {
    }

    public void OnPresetSaved(PresetEntry preset, bool result)
    {
    }

    #endregion

    #region IPresetSaveable2 Members

    public bool CanPresetSave(int presetNumber) => true;

    #endregion

    #region IPresetDeletable Members

    /// <summary>
    /// Overwrites the slot with a localized default name and a 1-based number, left editable and
    /// therefore unlocked. For example, presetNumber 3 gets the default name followed by 4 and
    /// targets device slot 5.
    /// </summary>
    public void PresetDelete(int presetNumber)
    {
        string flatPresetName = string.Format(LocalizationManager.GetResource<string>(TextKeysDsp4.FlatPresetName));
        PresetEntry entry = new PresetEntry(MemoryTypeEnum.User, (byte)presetNumber, string.Empty)
        {
            Name = string.Format("{0}{1}", flatPresetName, presetNumber + 1),
            IsEditable = true
        };

        bool internalLocking = !entry.IsEditable;

        var name = new StringBuilder(entry.Name, 30);
        InvokeCommand(new SavePresetData(255, (byte)(entry.Id + 2), entry.Id, true,
            name.ToString(), internalLocking, SlotLockingCode.RemoteState), true);
    }

    public bool CanPresetDelete() => true;

    public void OnPresetDeleting(PresetEntry preset)
    {
    }

    public void OnPresetDeleting(int presetNumber)
    {
    }

    public void OnPresetDeleted(PresetEntry preset, bool result)
    {
    }

    #endregion

    #region IPresetImportable Members

    public bool CanPresetImport() => true;

    public void PresetExport(PresetEntry preset)
    {
        InvokeCommand(new ExportPreset((byte)(preset.Id + 2), 1), true);
    }

    public bool CanPresetExport() => false;

    #endregion

    #region ISupportPresetLocking Members

    public bool CanPresetLock() => true;

    /// <summary>
    /// Reads ten 43-byte records from UserMemoryArea. Record i starts at 43*i, and each record
    /// holds a 30-byte ASCII name at offset 1, a 16-bit password at offset 31 in platform byte
    /// order, and a lock flag at offset 42. For i = 2, the name spans bytes 87 to 116, the password
    /// 117 to 118 and the flag 128. A blank name becomes the localized default plus i+1. The new
    /// list replaces the cache.
    /// </summary>
    public SimpleObservableCollection<PresetEntry> PresetListResponseHandle(Operation operation)
    {
        var presetEntriesList = new SimpleObservableCollection<PresetEntry>();
        UpdatePresetList updatePresetList = (UpdatePresetList)operation;

        for (int i = 0; i < 10; ++i)
        {
            bool isEditable = BitConverter.ToBoolean(updatePresetList.UserMemoryArea, 42 + (43 * i));

            string flatPresetName = string.Format(LocalizationManager.GetResource<string>(TextKeysDsp4.FlatPresetName));
            PresetEntry preset = new PresetEntry(MemoryTypeEnum.User, Convert.ToByte(i), null);

            string presetName = Encoding.ASCII.GetString(updatePresetList.UserMemoryArea, 1 + (43 * i), 30).Trim('\0');
            preset.Name = string.IsNullOrWhiteSpace(presetName) ? string.Format("{0}{1}", flatPresetName, (i + 1)) : presetName;
            // The byte read into isEditable is true for a locked slot, so editability is its
            // inverse.
            preset.IsEditable = !isEditable;
            preset.IsEmpty = false;

            preset.Password = (ushort)BitConverter.ToInt16(updatePresetList.UserMemoryArea, 31 + (43 * i));

            presetEntriesList.Add(preset);
        }

        m_PresetEntryList = presetEntriesList;

        return m_PresetEntryList;
    }

    /// <summary>
    /// Both forms are compared after ExtractCodeFromPassword. The entered code is accepted if it
    /// equals the current slot locking code, or the code extracted from that code's decimal text.
    /// </summary>
    public bool CheckLockingPassword(string password)
    {
        ushort enteredCode = Audio.Common.Utilities.ExtractCodeFromPassword(password);

        return enteredCode == SlotLockingCode.RemoteState ||
            enteredCode == Audio.Common.Utilities.ExtractCodeFromPassword(SlotLockingCode.RemoteState.ToString());
    }

    /// <summary>
    /// Builds a save followed by SetUserAreaLock for the slot. The password comes from the cached
    /// list, indexed by entry.Id, or is 0 when no list has been parsed.
    /// </summary>
    public BaseAggregatedCommand GetPresetImportCommand(PresetEntry entry)
    {
        List<Command> commands = new List<Command>();

        // As in save and delete, the lock flag is the inverse of the editable flag.
        bool internalLocking = !entry.IsEditable;
        ushort password = 0;

        if (m_PresetEntryList != null)
        {
            password = m_PresetEntryList[entry.Id].Password;
        }

        var name = new StringBuilder(entry.Name, 30);

        SavePresetData presetDataCommand;

        SetUserAreaLock userAreaLockCommand = new SetUserAreaLock(password, entry.Id);

        // Preset Data is empty if is null or IsEmpty == true
        if (entry.IsEmpty || entry.Status is null)
        {
            string flatPresetName = string.Format(LocalizationManager.GetResource<string>(TextKeysDsp4.FlatPresetName));
            name = new StringBuilder(string.Format("{0}{1}", flatPresetName, (entry.Id + 1)), 30);

            // An empty slot is written like a delete: first argument 255 and the localized default
            // name.
            presetDataCommand = new SavePresetData(255, (byte)(entry.Id + 2),
                entry.Id, true, name.ToString(), internalLocking, password);
            commands.Add(presetDataCommand);

            commands.Add(userAreaLockCommand);

            return new AggregatedCommand(commands.ToArray());
        }

        // A slot with data uses first argument 1 and keeps the entry's own name.
        presetDataCommand = new SavePresetData(1, (byte)(entry.Id + 2),
            entry.Id, true, name.ToString(), internalLocking, password);

        commands.Add(presetDataCommand);

        commands.Add(userAreaLockCommand);

        return new AggregatedCommand(commands.ToArray());
    }

    #endregion

    #region IMainsPresenceDataProvider Members

    /// <summary>
    /// Mains presence is not reported; MainsPresence is always null.
    /// </summary>
    public bool CanMains => false;

    public RemoteComponent<bool> MainsPresence => null;

    #endregion

    #region ISupportNetworkConfiguration Members
    /// <summary>
    /// Arms the timer as one-shot, with an infinite period. A timer already disposed is ignored, so
    /// arming after disposal does nothing.
    /// </summary>
    private static void armTimer(Timer timer, int dueTimeMilliseconds)
    {
        try
        {
            timer.Change(dueTimeMilliseconds, Timeout.Infinite);
        }
        catch (ObjectDisposedException)
        {
         }
    }
    #endregion

    /// <summary>
    /// Detaches this device's handlers from its equalizers, mute, channels and network settings.
    /// Wrappers and the error timer are disposed before the base class disposes its components.
    /// </summary>
    protected override void DisposeComponents()
    {
        PreOutputEqualizer.GroupMute.PropertyChanged -= OnGroupMutePropertyChanged;
        PreOutputEqualizer.Mute.PropertyChanged -= OnMutePropertyChanged;
        PreOutputEqualizer.PhaseReverse.PropertyChanged -= PhaseReverse_PropertyChanged;
        PreOutputEqualizer.Gain.PropertyChanged -= PreOutputEqualizerGain_PropertyChanged;

        InputEqualizer.Delay.PropertyChanged -= OnDelayePropertyChanged;
        InputEqualizer.Gain.PropertyChanged -= OnInputGainPropertyChanged;
        PropertyChanged -= DSP4_PropertyChanged;

        Mute.PropertyChanged -= Mute_PropertyChanged;

        foreach (var m in m_MutableChannels)
            m.PropertyChanged -= OutputMute_PropertyChanged;

            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels)
                {
                    channel.ChannelVisibility.PropertyChanged -= ChannelVisibility_PropertyChanged;
                }
            }

        Network.AddressingMode.PropertyChanged -= networkComponent_PropertyChanged;
        Network.StaticIPAddress.PropertyChanged -= networkComponent_PropertyChanged;
        Network.StaticGateway.PropertyChanged -= networkComponent_PropertyChanged;
        Network.StaticSubnetMask.PropertyChanged -= networkComponent_PropertyChanged;

        disposeComponentsWrappers();

        m_ErrorTimer.Dispose();
        base.DisposeComponents();
    }

    /// <summary>
    /// Check a preset if locked.
    /// </summary>
    /// <param name="moduleId">will be ignored for DSP4</param>
    /// <param name="presetId">is the ID of the preset in the DSP4 DATABASE</param>
    public bool PresetIsLocked(int moduleId, int presetId) => m_PresetEntryList is not null && m_PresetEntryList[presetId] is not null && !m_PresetEntryList[presetId].IsEditable;

    public bool CanBeGroupedBy(IGroup group)
    {
        // Only basic groups are accepted.
        return group is Audio.Common.Groups.IBasicGroup;
    }

    public bool UnassignFromGroup(IGroup group)
    {
        // Returns whether this device was actually in the group's members.
        return group.Members.Remove(this);
    }

}
