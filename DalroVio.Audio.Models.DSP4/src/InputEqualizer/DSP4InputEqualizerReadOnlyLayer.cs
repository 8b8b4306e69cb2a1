/*
 * A read-only input-equalizer layer for a DSP4 amplifier that mirrors a layer of a group's
 * equalizer onto the device. When the base class converts a reference filter, CreateAsReadOnly
 * finds the group's slot on the parent DSP4, records which layer of the group's equalizer holds
 * the filter, and builds the read-only filter with a group layer code made from both. Additions
 * and removals are then sent to the device as SetFilter, SetFilterLayer, RemoveFilter and
 * EraseGroupFilter commands with a 500 ms delay.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
    public sealed class DSP4InputEqualizerReadOnlyLayer : Models.InputEqualizer.InputEqualizerReadOnlyLayer
    {
        #region Properties

        /// <summary>
        /// The index, in the group's equalizer, of the layer this layer mirrors, as the last
        /// SetFilterLayerId call of this layer found it.
        /// </summary>
        public int LayerId
        {
            get => m_LayerId;
        }

        #endregion

        #region Constructors

        internal DSP4InputEqualizerReadOnlyLayer(ILayer referenceLayer, Dictionary<uint, uint> table) : base(referenceLayer, table)
        {
        }

        #endregion

        #region Methods

        protected override InputEqualizerReadOnlyFilter CreateAsReadOnly(uint id, IEditableFilter filter)
        {
            // Only dual raised-cosine shelf filters can be converted; any other filter type throws
            // NotSupportedException.
            if (!(filter is Common.Equalizers.Filters.DualRaisedCosineShelfFilter))
            {
                throw new NotSupportedException($"Conversion to read-only for '{filter.GetType()}' not implemented");
            }

            var group = ReferenceLayer.Equalizer.FindParent<IGroup>();

            // If the group has no entry, TryGetValue leaves slot at 0, so the filter is coded as
            // slot 0.
            GetParentAmplifier().GroupsAssociationTable.TryGetValue(group, out var slot);

            // Must run before GetFilterGroupLayerCode below, which reads the LayerId this call
            // sets.
            SetFilterLayerId(group, filter);

            return new DSP4DualRaisedCosineShelfReadOnlyFilter(id, (Common.Equalizers.Filters.DualRaisedCosineShelfFilter)filter, groupLayerCode: GetFilterGroupLayerCode(slot));
        }

        private void SetFilterLayerId(IGroup group, IEditableFilter filter)
        {
            // The group must implement IAdvancedGroup, or this cast throws.
            var groupAsAdvance = (IAdvancedGroup)group;
            // Keeps the last layer index whose filters contain the filter; when no layer contains
            // it, m_LayerId keeps its previous value, which starts at 0.
            for (int i = 0; i < groupAsAdvance.Equalizer.Layers.Count; i++)
            {
                if (groupAsAdvance.Equalizer.Layers[i].Filters.Cast<object>().Contains(filter))
                {
                    m_LayerId = i;
                }
            }
        }

        private int GetFilterGroupLayerCode(int slot)
        {
            // Joins the digits as text behind a leading 1 so a zero slot is not lost: slot 2 and
            // layer 3 give 123, slot 0 and layer 0 give 10.
            return Convert.ToInt32($"1{slot}{LayerId}");
        }

        #endregion

        #region Event Dispatchers

        protected override void OnAdded(Equalizers.Filter filter)
        {
            base.OnAdded(filter);
            var parentAmplifier = GetParentAmplifier();
            // Sent whenever the DSP4 is not initializing; unlike the editable layer,
            // SynchronizeEditableFromRemote is not consulted.
            if (parentAmplifier != null && !parentAmplifier.IsInitializing)
            {
                // The slot is looked up again, while the layer part of the code comes from the
                // LayerId last recorded by CreateAsReadOnly.
                parentAmplifier.GroupsAssociationTable.TryGetValue(ReferenceLayer.Equalizer.FindParent<IGroup>(), out var slot);

                var filterTyped = (DSP4DualRaisedCosineShelfReadOnlyFilter)filter;
                parentAmplifier.InvokeCommand(new SetFilter(DSPChannelIdentifier.Main,
                    filterTyped.Id,
                    (uint)filterTyped.Type.EditableState,
                    GetFilterGroupLayerCode(slot),
                    (float)filterTyped.FrequencyA.EditableState,
                    (float)filterTyped.GainA.EditableState,
                    (float)filterTyped.SlopeA.EditableState,
                    (float)filterTyped.FrequencyB.EditableState,
                    (float)filterTyped.GainB.EditableState,
                    (float)filterTyped.SlopeB.EditableState,
                    filterTyped.Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        private DSP4 GetParentAmplifier()
        {
            return this.ParentOrDefault<DSP4>();
        }

        protected override void OnRemoved(Equalizers.Filter filter)
        {
            // The base removal runs first; then the device gets three commands in order: layer 0
            // for the filter, removal from the Main channel, and erasure of the group filter.
            base.OnRemoved(filter);
            var parentAmplifier = GetParentAmplifier();
            if (parentAmplifier != null)
            {
                var filterTyped = (DSP4DualRaisedCosineShelfReadOnlyFilter)filter;
                parentAmplifier.InvokeCommand(new SetFilterLayer(filterTyped.Id, 0), m_InvokeDelay, RESET_DEADLINE);
                parentAmplifier.InvokeCommand(new RemoveFilter(DSPChannelIdentifier.Main, filterTyped.Id), m_InvokeDelay, RESET_DEADLINE);
                parentAmplifier.InvokeCommand(new Common.DSP4.Commands.EraseGroupFilter(filterTyped.Id), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        protected override void OnRemoved()
        {
            // Device commands for every filter are queued before base.OnRemoved() runs.
            var parentAmplifier = GetParentAmplifier();
            if (parentAmplifier != null)
            {
                foreach (var filter in Filters)
                {
                    // Assumes every filter in this layer is the read-only DSP4 type; any other
                    // type throws InvalidCastException.
                    var readOnlyFilter = (DSP4DualRaisedCosineShelfReadOnlyFilter)filter;
                    // Unlike removing a single filter, no SetFilterLayer command is sent here.
                    parentAmplifier.InvokeCommand(new RemoveFilter(DSPChannelIdentifier.Main, readOnlyFilter.Id), m_InvokeDelay, RESET_DEADLINE);
                    parentAmplifier.InvokeCommand(new Common.DSP4.Commands.EraseGroupFilter(readOnlyFilter.Id), m_InvokeDelay, RESET_DEADLINE);
                }
            }
            base.OnRemoved();
        }

        #endregion

        #region Internal Methods

        internal void _OnLinkDown()
        {
            // Each filter of either DSP4 shelf type is told the link went down; filters of any
            // other type are skipped.
            foreach (var filter in Filters)
            {
                if (filter is DSP4DualRaisedCosineShelfFilter)
                {
                    ((DSP4DualRaisedCosineShelfFilter)filter)._OnLinkDown();
                }
                else if (filter is DSP4DualRaisedCosineShelfReadOnlyFilter)
                {
                    ((DSP4DualRaisedCosineShelfReadOnlyFilter)filter)._OnLinkDown();
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Starts at 0 and is changed only by SetFilterLayerId.
        /// </summary>
        private int m_LayerId;

        /// <summary>
        /// Delay given to every InvokeCommand call from this layer; RESET_DEADLINE is passed with
        /// it as false.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500d);

        private const bool RESET_DEADLINE = false;

        #endregion
    }
}
