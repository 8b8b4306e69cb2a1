/*
 * An editable input-equalizer layer for a DSP4 amplifier that pushes local edits to the device:
 * adding or removing a dual raised-cosine shelf filter, or changing the layer mode, sends the
 * matching command to the parent DSP4 through InvokeCommand with a 500 ms delay. Each send is
 * gated by CanInvokeSetCommand. The layer also clones and removes filters on request from another
 * container, forwards link-down to its filters, and adds the device family ID to the status it
 * reports.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Models.InputEqualizer;
using System;
using DalroVio.Entities;
using System.Linq;

namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
    public sealed class DSP4InputEqualizerEditableLayer : InputEqualizerEditableLayer, DalroVio.Entities.ISupportCloneChildren
    {
        #region Constructors

        internal DSP4InputEqualizerEditableLayer() : base() { }

        #endregion

        #region Initialization

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // From here on, every change of the Mode component reaches OnModePropertyChanged,
            // which picks out EditableState changes.
            Mode.PropertyChanged += OnModePropertyChanged;
        }

        #endregion

        #region Event Handlers

        private void OnModePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The cast below relies on EditableState changes being raised with the generic
            // PropertyChangedEventArgs<LayerMode>, which carries the old and new mode.
            if (e.PropertyName.Equals(nameof(Mode.EditableState)) && CanInvokeSetCommand())
            {
                var args = (DalroVio.ComponentModel.PropertyChangedEventArgs<LayerMode>)e;
                OnModeEditableStatePropertyChanged(args.OldValue, args.NewValue);
            }
        }

        private void OnModeEditableStatePropertyChanged(LayerMode oldValue, LayerMode newValue)
        {
            var parentAmplifier = GetParentAmplifier();
            if (parentAmplifier != null)
            {
                // Sends the modes of all editable layers of the equalizer, not only this one, in a
                // single SetLayersModes command for the Main channel.
                parentAmplifier.InvokeCommand(new SetLayersModes(DSPChannelIdentifier.Main, ((DSP4InputEqualizer)Equalizer).GetEditableLayersModes().ToArray()), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion

        #region Methods

        private DSP4 GetParentAmplifier()
        {
            return this.ParentOrDefault<DSP4>();
        }

        /// <summary>
        /// Filters created here are DSP4DualRaisedCosineShelfFilter, the type the casts in OnAdded,
        /// OnRemoved and CloneChildren expect.
        /// </summary>
        protected override DualRaisedCosineShelfFilter GenerateFilter(uint id)
        {
            return new DSP4DualRaisedCosineShelfFilter(id);
        }

        /// <summary>
        /// True only when the layer has an equalizer, a DSP4 parent exists, that parent is not
        /// initializing, and SynchronizeEditableFromRemote holds false; null or true both give
        /// false, so edits coming from the device are not sent back.
        /// </summary>
        private bool CanInvokeSetCommand()
        {
            if (Equalizer != null)
            {
                var parentAmplifier = GetParentAmplifier();
                if (parentAmplifier != null)
                {
                    if (!parentAmplifier.IsInitializing)
                    {
                        if (parentAmplifier.SynchronizeEditableFromRemote.HasValue)
                        {
                            return !parentAmplifier.SynchronizeEditableFromRemote.Value;
                        }
                        return false;
                    }
                    return false;
                }
            }
            return false;
        }

        #endregion

        #region Event Dispatchers

        protected override void OnAdded(Equalizers.Filter filter)
        {
            var parentAmplifier = GetParentAmplifier();
            if (parentAmplifier != null)
            {
                if (CanInvokeSetCommand())
                {
                    var filterTyped = (DSP4DualRaisedCosineShelfFilter)filter;
                    // The fourth argument is the group layer code, sent as 0 for this layer; the
                    // read-only layer sends a code built from the group slot. Type is sent as uint
                    // and every frequency, gain and slope as float.
                    parentAmplifier.InvokeCommand(new SetFilter(DSPChannelIdentifier.Main,
                        filterTyped.Id,
                        (uint)filterTyped.Type.EditableState,
                        0,
                        (float)filterTyped.FrequencyA.EditableState,
                        (float)filterTyped.GainA.EditableState,
                        (float)filterTyped.SlopeA.EditableState,
                        (float)filterTyped.FrequencyB.EditableState,
                        (float)filterTyped.GainB.EditableState,
                        (float)filterTyped.SlopeB.EditableState,
                        filterTyped.Enable.EditableState), m_InvokeDelay, RESET_DEADLINE);
                }
            }
        }

        protected override void OnRemoved(Equalizers.Filter filter)
        {
            // The base removal runs before the device is told to drop the filter by its id.
            base.OnRemoved(filter);
            var parentAmplifier = GetParentAmplifier();
            if (parentAmplifier != null)
            {
                if (CanInvokeSetCommand())
                {
                    var filterTyped = (DSP4DualRaisedCosineShelfFilter)filter;
                    parentAmplifier.InvokeCommand(new RemoveFilter(DSPChannelIdentifier.Main, filterTyped.Id), m_InvokeDelay, RESET_DEADLINE);
                }
            }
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

        #region IStatusAware

        public override DalroVio.Entities.BaseStatus GetStatus(DalroVio.Entities.StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            // Reads the family ID through the first module of the equalizer's channel, so the
            // channel must have at least one module.
            status.Registry.Add("DeviceFamilyId", ((DSP4InputEqualizer)Equalizer).Channel.Modules[0].Amplifier.Model.DeviceFamily.ID);
            return status;
        }

        public override void SetStatus(DalroVio.Entities.BaseStatus status, DalroVio.Entities.StatusOperation operation)
        {
            base.SetStatus(status, operation);
        }

        #endregion

        #region ISupportCloneChildren

        /// <summary>
        /// Only DSP4 shelf filters are cloned: a new filter with the same id is added to this layer
        /// first, then given the source's Local status, which copies its settings onto the new
        /// filter.
        /// </summary>
        public void CloneChildren(DalroVio.Entities.IComponentContainer source)
        {
            if (source is DSP4DualRaisedCosineShelfFilter)
            {
                var filterTyped = (DSP4DualRaisedCosineShelfFilter)source;
                var newFilter = GenerateFilter(filterTyped.Id);
                Add(newFilter);
                newFilter.SetStatus(filterTyped.GetStatus(DalroVio.Entities.StatusOperation.Local), DalroVio.Entities.StatusOperation.Local);
            }
        }

        /// <summary>
        /// Removes the source itself from this layer when it is a DSP4 shelf filter; any other
        /// container is ignored.
        /// </summary>
        public void RemoveChildren(DalroVio.Entities.IComponentContainer source)
        {
            if (source is DSP4DualRaisedCosineShelfFilter)
            {
                Remove((DSP4DualRaisedCosineShelfFilter)source);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Delay given to every InvokeCommand call from this layer; RESET_DEADLINE is passed with
        /// it as false.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500d);

        private const bool RESET_DEADLINE = false;

        #endregion
    }
}
