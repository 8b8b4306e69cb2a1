/*
 * Keeps the amplifier's group slots (at most eight) in step with a GroupCollection and mirrors
 * each group's state onto the device. CreateGroupCollection subscribes to the collection, and each
 * add or remove is routed to OnAssignedToGroup or OnUnassignedFromGroup. Those methods send group
 * commands, update the slot table and the pre-output and input equalizers, and wire or unwire
 * change handlers. The handlers re-raise amplifier properties, and UpdateOverallMute and the
 * Overall* properties combine equalizer and group state into summary values. The file also exposes
 * the wrappable, role and preset members built on the same components.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.DSP4;

public partial class DSP4
{
    /// <summary>
    ///     Assigns the Amplifier to the given Group Collection.
    /// </summary>
    /// <param name="groupCollection">
    ///     The GroupCollection the Amplifier is assigned to.
    /// </param>
    /// <exception cref="InvalidOperationException">
    ///     Thrown when arguments are invalid.
    /// </exception>
    public void CreateGroupCollection(GroupCollection groupCollection)
    {
        // Detaches the handler from any previous collection first, so only the current collection
        // drives slot changes; items already in the new collection are not assigned here, only
        // later add and remove events are handled.
        if (groupCollection == null)
        {
            throw new InvalidOperationException("A valid group collection must be provided");
        }

        if (Groups != null)
        {
            Groups.CollectionChanged -= OnGroupsCollectionChanged;
        }

        Groups = groupCollection;
        Groups.CollectionChanged += OnGroupsCollectionChanged;
    }

    private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // A Reset carries no OldItems, so the groups to unassign cannot be known and the event is
        // refused.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            throw new InvalidOperationException("Cannot handle a Reset event!");
        }

        // Removals run before additions, so a replace event frees the old group's slot before the
        // new group looks for one.
        if (e.OldItems != null)
        {
            foreach (IGroup group in e.OldItems)
            {
                OnUnassignedFromGroup(group);
            }
        }

        if (e.NewItems != null)
        {
            foreach (IGroup group in e.NewItems)
            {
                // The device has eight group slots; groups added beyond that stay in the
                // collection but get no slot, commands or handlers.
                if (GroupsAssociationTable.Count >= 8)
                    continue;

                OnAssignedToGroup(group);
            }
        }
    }

    private void OnUnassignedFromGroup(IGroup group)
    {
        var basicGroup = group as IBasicGroup;
        var advGroup = group as IAdvancedGroup;
        // Basic-group teardown runs only for groups that hold a slot; the advanced-group part
        // below runs whether or not the group had a slot.
        if (basicGroup is not null && m_GroupsAssociationTable.ContainsKey(group))
        {
            // Clears the slot on the device and zeroes both gain stages, so a freed slot leaves no
            // gain behind.
            InvokeCommand(new EraseGroupStruct((uint) m_GroupsAssociationTable[group]));
            InvokeCommand(new SetGain1Group(0, (uint) m_GroupsAssociationTable[group]));
            InvokeCommand(new SetGain2Group(0, (uint) m_GroupsAssociationTable[group]));

            if (basicGroup.Mute != null)
            {
                // Recomputed while the group is still in the table, so it is excluded by the
                // comparison; GroupMute stays on only if another slotted basic group is muted.
                PreOutputEqualizer.GroupMute.EditableState = m_GroupsAssociationTable.Keys.OfType<IBasicGroup>().Any(g => g != basicGroup && g.Mute.EditableState);
            }

            // Removed before the attenuation refresh so the refresh no longer counts this group.
            m_GroupsAssociationTable.Remove(group);
            PreOutputEqualizer.RefreshGroupsOutputAttenuation();

            basicGroup.Mute.PropertyChanged -= PreOutputEqualizer.OnGroupMutePropertyChanged;
            basicGroup.ProvideGain.PropertyChanged -= PreOutputEqualizer.OnGroupOutputAttenuationPropertyChanged;
        }

        if (advGroup is not null)
        {
            advGroup.Equalizer.Delay.PropertyChanged -= InputEqualizer.OnGroupDelayPropertyChanged;
            advGroup.Equalizer.Gain.PropertyChanged -= InputEqualizer.OnGroupGainPropertyChanged;

            // The group's delay and gain handlers are removed first, so the refreshed totals are
            // computed without this group's handlers attached.
            InputEqualizer.RefreshGroupsDelay();
            InputEqualizer.RefreshGroupsGain();

            var equalizer = advGroup.Equalizer;
            equalizer.Gain.PropertyChanged -= InputEqualizer.OnGroupGainPropertyChanged;
            equalizer.Delay.PropertyChanged -= InputEqualizer.OnGroupDelayPropertyChanged;
            foreach (DalroVio.Audio.Common.Equalizers.Interfaces.ILayer layer in equalizer.Layers)
            {
                // Each layer merged into the input equalizer on assignment is taken out again
                // here.
                InputEqualizer.Unmerge(layer);
            }
        }
    }

    public virtual string GroupableName => "Input";

    private void OnAssignedToGroup(IGroup group)
    {
        var groupId = group.Id;
        // Finds the lowest free slot by walking the sorted slot indexes until an index differs
        // from its position; this expects ascending values without duplicates. Example: slots {0,
        // 1, 3} stop at position 2, so the new group gets 2; slots {0, 1, 2} run to the end and
        // give 3.
        var indexes = m_GroupsAssociationTable.Values.AsSortedList();
        ushort empty = 0;
        for (empty = 0; empty < indexes.Count; empty++)
        {
            if (empty != indexes[empty])
            {
                break;
            }
        }

        // All eight slots are taken, so the group is left without a slot and nothing is sent.
        if (empty >= 8)
            return;

        m_GroupsAssociationTable[group] = empty;
        var basicGroup = group as IBasicGroup;
        var advGroup = group as IAdvancedGroup;
        if (basicGroup is not null)
        {
            InvokeCommand(new SetGroupData((uint) m_GroupsAssociationTable[group], groupId, true, advGroup is not null, basicGroup.Name));
            // For an advanced group the first gain stage is sent as 0 and its gain goes to the
            // second stage below; a basic-only group puts its ProvideGain value in the first
            // stage.
            InvokeCommand(
                new SetGain1Group(advGroup is not null ? 0 : basicGroup.ProvideGain.EditableState,
                    (uint) m_GroupsAssociationTable[group]));
            InvokeCommand(new SetGroupMute(basicGroup.Mute.EditableState, (uint) m_GroupsAssociationTable[group]));

            // Casts every slotted key to IBasicGroup and turns GroupMute on if any of them is
            // muted, this group included.
            PreOutputEqualizer.GroupMute.EditableState = m_GroupsAssociationTable.Any(x => ((IBasicGroup) x.Key).Mute.EditableState);
            var outputAttenuation = (basicGroup as IProvideGain).ProvideGain;
            if (outputAttenuation is not null)
            {
                PreOutputEqualizer.OutputAttenuation.EditableState = outputAttenuation.EditableState;
            }

            // These subscriptions are the ones removed in OnUnassignedFromGroup.
            basicGroup.Mute.PropertyChanged += PreOutputEqualizer.OnGroupMutePropertyChanged;
            basicGroup.ProvideGain.PropertyChanged += PreOutputEqualizer.OnGroupOutputAttenuationPropertyChanged;

            ((INotifyPropertyChanged)basicGroup).PropertyChanged += OnGroupPropertyChanged;
            // Subscribed again for each basic group assigned, so OnGroupMutePropertyChanged runs
            // once per subscription on each GroupMute change.
            PreOutputEqualizer.GroupMute.PropertyChanged += OnGroupMutePropertyChanged;

            PreOutputEqualizer.RefreshGroupsOutputAttenuation();
        }

        if (advGroup is not null)
        {
            advGroup.PropertyChanged += OnGroupPropertyChanged;
            InvokeCommand(new SetGain2Group(advGroup.Equalizer.Gain.EditableState,
                (uint) m_GroupsAssociationTable[group]));
            InvokeCommand(
                new SetDelayGroup(advGroup.Equalizer.Delay.EditableState,
                    (uint) m_GroupsAssociationTable[group]));
            advGroup.Equalizer.Delay.PropertyChanged += InputEqualizer.OnGroupDelayPropertyChanged;
            advGroup.Equalizer.Gain.PropertyChanged += InputEqualizer.OnGroupGainPropertyChanged;

            // Removing before adding keeps a single subscription of these amplifier handlers when
            // the same group or component is wired more than once.
            advGroup.Equalizer.Gain.PropertyChanged -= AdvancedGroupGain_PropertyChanged;
            advGroup.Equalizer.Gain.PropertyChanged += AdvancedGroupGain_PropertyChanged;

            advGroup.Equalizer.Delay.PropertyChanged -= AdvancedGroupDelay_PropertyChanged;
            advGroup.Equalizer.Delay.PropertyChanged += AdvancedGroupDelay_PropertyChanged;

            InputEqualizer.Enable.PropertyChanged -= InputEqualizerEnable_PropertyChanged;
            InputEqualizer.Enable.PropertyChanged += InputEqualizerEnable_PropertyChanged;
            // Seeds the cached flags from the current state; afterwards InputEqActive follows the
            // Enable handler wired just above.
            InputEqActive = InputEqualizer.Enable.EditableState;
            SignalPresenceActive = SignalPresence.RemoteState;

            OutputVoltageLevel.PropertyChanged -= OutputVoltageLevel_PropertyChanged;
            OutputVoltageLevel.PropertyChanged += OutputVoltageLevel_PropertyChanged;

            GlobalHeadroom.PropertyChanged -= GlobalHeadroom_PropertyChanged;
            GlobalHeadroom.PropertyChanged += GlobalHeadroom_PropertyChanged;

            GainReduction.PropertyChanged -= GainReduction_PropertyChanged;
            GainReduction.PropertyChanged += GainReduction_PropertyChanged;

            var equalizer = advGroup.Equalizer;
            equalizer.Gain.PropertyChanged += InputEqualizer.OnGroupGainPropertyChanged;
            equalizer.Delay.PropertyChanged += InputEqualizer.OnGroupDelayPropertyChanged;
            foreach (DalroVio.Audio.Common.Equalizers.Interfaces.ILayer layer in equalizer.Layers)
            {
                // Merges each of the group's equalizer layers into the input equalizer, then
                // recomputes group delay and gain with the new group counted.
                InputEqualizer.Merge(layer);
            }

            InputEqualizer.RefreshGroupsDelay();
            InputEqualizer.RefreshGroupsGain();
        }
        else if (basicGroup != null)
        {
            // A basic-only group has no equalizer, so its second gain stage and delay are zeroed
            // in its slot.
            InvokeCommand(new SetGain2Group(0, (uint) m_GroupsAssociationTable[group]));
            InvokeCommand(new SetDelayGroup(0, (uint) m_GroupsAssociationTable[group]));
        }
    }

    private void GainReduction_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only device-reported changes are forwarded; both way values are re-raised because
        // headroom also depends on gain reduction.
        if (e.PropertyName == "RemoteState")
        {
            OnPropertyChanged("WayGainReduction");
            OnPropertyChanged("WayHeadroom");
        }
    }

    private void OutputVoltageLevel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "RemoteState")
        {
            OnPropertyChanged("WayOutputVoltage");
        }
    }

    private void GlobalHeadroom_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "RemoteState")
        {
            OnPropertyChanged("WayHeadroom");
        }
    }

    private void InputEqualizerEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Keeps the InputEqActive flag in step with the input equalizer's Enable switch.
        if (e.PropertyName == "EditableState")
        {
            InputEqActive = InputEqualizer.Enable.EditableState;
        }
    }

    /// <summary>
    /// Raised for any property change of a group gain, since the overall sums below read the group
    /// gain.
    /// </summary>
    private void AdvancedGroupGain_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("OverallGroupGain");
        OnPropertyChanged("OverallGain");
    }

    private void AdvancedGroupDelay_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("OverallDelay");
        OnPropertyChanged("OverallGroupDelay");
    }

    #region IProvideOverallMute

    public bool OverallGroupMute
    {
        get => m_overallGroupMute;
        private set
        {
            // Each Overall* setter raises PropertyChanged only when the value actually changes.
            if (m_overallGroupMute == value)
            {
                return;
            }

            m_overallGroupMute = value;
            OnPropertyChanged(nameof(OverallGroupMute));
        }
    }

    public bool OverallMute
    {
        get => m_overallMute;
        private set
        {
            if (m_overallMute == value)
            {
                return;
            }

            m_overallMute = value;
            OnPropertyChanged(nameof(OverallMute));
        }
    }

    public bool OverallInputMute
    {
        get => m_overallInputMute;
        private set
        {
            if (m_overallInputMute == value)
            {
                return;
            }

            m_overallInputMute = value;
            OnPropertyChanged(nameof(OverallInputMute));
        }
    }

    public string OverallMuteDescription
    {
        get => m_overallMuteDescription;
        private set
        {
            if (m_overallMuteDescription == value)
            {
                return;
            }

            // Blank or whitespace descriptions are stored as null, so "no description" always
            // reads as null.
            if (string.IsNullOrWhiteSpace(value))
            {
                value = null;
            }

            m_overallMuteDescription = value;
            OnPropertyChanged(nameof(OverallMuteDescription));
        }
    }

    public void UpdateOverallMute()
    {
        // Computes all four values first and then assigns them, each assignment raising its own
        // notification. The description is trimmed, so overrides must not return null; the base
        // returns "", which the setter turns into null.
        UpdateOverallMute(out var inputMute, out var groupMute, out var mute, out var muteDescription);

        OverallInputMute = inputMute;
        OverallGroupMute = groupMute;
        OverallMute = mute;
        OverallMuteDescription = muteDescription.Trim();
    }

    protected virtual void UpdateOverallMute(out bool overallInputMute, out bool overallGroupMute,
        out bool overallMuteState, out string muteDescription)
    {
        // Input mute is the pre-output mute or the amplifier's own Mute; the overall mute also
        // turns on when any channel in any module is muted.
        overallGroupMute = PreOutputEqualizer.GroupMute.EditableState;
        overallInputMute = PreOutputEqualizer.Mute.EditableState || Mute.EditableState;
        overallMuteState = overallGroupMute || overallInputMute || Modules.Any(m => m.Channels.Any(c => c.Mute.EditableState));
        muteDescription = "";
    }

    #endregion

    #region IProvideOverallPolarity

    public bool OverallGroupPolarity => PreOutputEqualizer.PhaseReverse.EditableState;
    public bool DoesOverallPolarityCancelPolarity => false;

    #endregion

    #region IProvideOverallGain

    /// <summary>
    /// Delay and gain totals are computed on each read, adding group contributions to the
    /// amplifier's own stages. Example: groups delay 2 and input delay 1.5 give an OverallDelay of
    /// 3.5.
    /// </summary>
    public double OverallGroupDelay => InputEqualizer.GroupsDelay;
    public double OverallDelay => InputEqualizer.GroupsDelay + InputEqualizer.Delay.EditableState;
    public double OverallGroupGain => InputEqualizer.GroupsGain + PreOutputEqualizer.GroupsOutputAttenuation;
    public double OverallGain => OverallGroupGain + InputEqualizer.Gain.EditableState + PreOutputEqualizer.Gain.EditableState;

    #endregion

    #region IAdvancedGroupWrappable

    /// <summary>
    /// The amplifier wraps as one groupable unit: no channel index (-1), global index 0, size 1.
    /// </summary>
    public virtual string AmplifierName => Name;
    public Guid AmplifierGuid => Id;
    public int Index => -1;
    public int GroupableGlobalIndex => 0;

    public virtual int Size => 1;

    /// <summary>
    /// Raised from each subscribed group or GroupMute component, and recomputes the combined mute
    /// flags each time.
    /// </summary>
    public void OnGroupMutePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("GroupMute");
        UpdateOverallMute();
    }

    public void OnMutePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("ChannelMute");
        UpdateOverallMute();
    }

    public void OnDelayePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("Delay");
        OnPropertyChanged("OverallDelay");
    }

    public void OnInputGainPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged("Gain");
        OnPropertyChanged("OverallGain");
    }

    /// <summary>
    /// Tracked groups resend their name to their slot on every property change, whichever property
    /// changed.
    /// </summary>
    private void OnGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        var group = (IGroup) sender;
        if (group != null && GroupsAssociationTable.TryGetValue(group, out var groupIndex))
        {
            if (group is IBasicGroup basic)
            {
                InvokeCommand(new SetGroupName(basic.Name, groupIndex));
            }
        }
    }

    protected GroupFiltersParametersCollection GetGroupFiltersParameters(IGroup group)
    {
        var param = new GroupFiltersParametersCollection();
        // Groups that are not advanced get an empty collection with no filter entries set.
        if (group is not IAdvancedGroup)
        {
            return param;
        }

        // One entry per absolute filter position (96 in all), filled from the input equalizer's
        // read-only layers; positions without such a filter stay null.
        var filters = new GroupFilterEntry[96];
        foreach (var layer in InputEqualizer.Layers.Where(layer => layer is DSP4InputEqualizerReadOnlyLayer))
        {
            foreach (var filter in ((DSP4InputEqualizerReadOnlyLayer) layer).Filters)
            {
                var filterInEqualizer = (DSP4DualRaisedCosineShelfReadOnlyFilter) filter;
                filters[filterInEqualizer.ReferenceFilter.AbsoluteFilterIndex] =
                    new GroupFilterEntry(filterInEqualizer.Id, (ushort) filterInEqualizer.ReferenceFilter.Layer.LayerIndex);
            }
        }

        param.FilterEntries = filters;

        return param;
    }

    #endregion

    #region IBasicGroupWrappable
    /// <summary>
    /// These members expose the equalizer components directly, so edits through them change the
    /// equalizers themselves.
    /// </summary>
    public IEditableComponent<double> Gain => PreOutputEqualizer.Gain;
    public IEditableComponent<double> InputGain => InputEqualizer.Gain;
    public IEditableComponent<double> Delay => InputEqualizer.Delay;
    public IEditableComponent<bool> ChannelMute => PreOutputEqualizer.Mute;
    public IEditableComponent<bool> GroupMute => PreOutputEqualizer.GroupMute;
    public IEditableComponent<double> OutputAttenuation => PreOutputEqualizer.OutputAttenuation;
    string IBasicGroupWrappable.Name => Name;

    #endregion

    #region IProvideRoleInfo

    /// <summary>
    /// The role module is always the first module in Modules.
    /// </summary>
    public IModule Module => Modules[0];

    #endregion

    #region IPresetManageable

    /// <summary>
    /// Presets can be saved for any number and module, while import is never offered.
    /// </summary>
    public bool CanPresetSave(int presetNumber, int moduleId = 0) => true;
    public bool CanPresetImport(int moduleIndex) => false;
    public bool CanPresetImport(int moduleIndex, int slotIndex) => false;

    #region ISupportPresetModified

    RemoteComponent<bool> ISupportPresetModified.PresetModified => CurrentPresetModified;
    #endregion
    #endregion
}
