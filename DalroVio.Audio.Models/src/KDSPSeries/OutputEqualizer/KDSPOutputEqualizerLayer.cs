/*
 * Builds one output equalizer layer as a fixed chain of filters: a custom FIR, a low-pass
 * crossover, sixteen parametric filters and a high-pass crossover. It keeps the custom FIR and the
 * two crossover alignments constrained against each other through property-change handlers. Device
 * operations, link loss, remote realignment, preset and locking population and imports are passed
 * on to each filter in order. Status is flattened into one registry whose child keys carry an
 * "idN_" prefix plus a version number, and SetStatus reads both the versioned layout and the older
 * layout without the FIR.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KDSPSeries.OutputEqualizer
{
    /// <summary>
    /// <para>Base models representing a generic output equalizer layer as a KDSP Series Output Equalizer Layer.</para>
    /// <para>An output equalizer layer is composed of multiple filters, one of which is always a CustomFIRFilter. The filters are disposed within the layer in the following order.</para>
    /// <list type="numbered">
    ///     <item>
    ///         Custom FIR filter.
    ///     </item>
    ///     <item>
    ///         First crossover filter.
    ///     </item>
    ///     <item>
    ///         16 parametric filters.
    ///     </item>
    ///     <item>
    ///         Second crossover filter.
    ///     </item>
    /// </list>
    /// </summary>
    public sealed class KDSPOutputEqualizerLayer : Layer
    {
        /// <summary>
        /// Relies on InitializeChildren adding the custom FIR before any other filter; LINQ First
        /// throws if the layer has no filters yet.
        /// </summary>
        public CustomFIRFilter CustomFIR => (CustomFIRFilter)Filters.First();

        /// <summary>
        /// The value 19 equals the number of filters InitializeChildren adds: 1 custom FIR + 1
        /// low-pass + 16 parametric + 1 high-pass.
        /// </summary>
        internal KDSPOutputEqualizerLayer() : base(19)
        {

        }

        protected override bool GetIsChildrenStatusHost()
        {
            return true;
        }

        protected override void InitializeChildren()
        {
            // The order of these adds fixes each filter's index. The custom FIR is index 0, the
            // low-pass crossover is the first CrossoverFilter, and the high-pass is the last.
            // GetStatus and SetStatus build their "idN_" keys from these indexes.
            base.InitializeChildren();
            Add(new CustomFIRFilter(), null);
            Add(new CrossoverFilter(CrossoverFilterKind.LowPass), null);
            for (var i = 0; i < 16; i++)
                Add(new ParametricFilter(i), null);
            Add(new CrossoverFilter(CrossoverFilterKind.HighPass), null);
            // hooking the events for the automatic filter deactivation
            var customFIRFilter = ((CustomFIRFilter) Filters.First());
            // Subscriptions are made after all adds so that the First and Last lookups find the
            // filters just created.
            customFIRFilter.Enable.PropertyChanged += OnCustomFIREnablePropertyChanged;
            ((CrossoverFilter) Filters.First(filter => filter is CrossoverFilter)).Alignment.PropertyChanged += OnCrossoverFilterAlignmentPropertyChanged;
            ((CrossoverFilter) Filters.Last(filter => filter is CrossoverFilter)).Alignment.PropertyChanged += OnCrossoverFilterAlignmentPropertyChanged;
        }

        /// <summary>
        /// An alignment change to Linkwitz-Riley order 3 or 4 makes the custom FIR unavailable. A
        /// change away from one of them restores it only if no crossover still has such an
        /// alignment. For example, with the low-pass at order 4 and the high-pass at order 3,
        /// moving the low-pass to another alignment leaves the FIR unavailable.
        /// </summary>
        private void OnCrossoverFilterAlignmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                // The cast assumes "EditableState" notifications carry the typed argument class;
                // any other argument type throws InvalidCastException.
                var specializedArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<CrossoverFilterAlignment>) e;

                if (specializedArgs.NewValue == CrossoverFilterAlignment.LinkwitzRileyOrder3 || specializedArgs.NewValue == CrossoverFilterAlignment.LinkwitzRileyOrder4)
                {
                    var filter = ((CustomFIRFilter) Filters.First());
                    filter._SetIsAvailable(false);
                }
                else if (specializedArgs.OldValue == CrossoverFilterAlignment.LinkwitzRileyOrder4 || specializedArgs.OldValue == CrossoverFilterAlignment.LinkwitzRileyOrder3)
                {
                    // Scans both crossovers rather than trusting the sender alone, because the
                    // other crossover may still hold an order 3 or 4 alignment.
                    var foundLinkwitzRiley = Filters.FirstOrDefault(filter =>
                    {
                        if (filter is CrossoverFilter crossFilter)
                        {
                            return crossFilter.Alignment.EditableState == CrossoverFilterAlignment.LinkwitzRileyOrder3 || crossFilter.Alignment.EditableState == CrossoverFilterAlignment.LinkwitzRileyOrder4;
                        }

                        return false;
                    });

                    var filter = ((CustomFIRFilter) Filters.First());
                    filter._SetIsAvailable(foundLinkwitzRiley == null);
                }
            }
        }

        /// <summary>
        /// Enabling the custom FIR switches every crossover's allowed alignments to the
        /// CrossoverNoFIRAlignmentStateDescriptor details. Disabling it switches them back to the
        /// CrossoverAlignmentStateDescriptor details.
        /// </summary>
        private void OnCustomFIREnablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var specializedArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<bool>) e;

                if (specializedArgs.NewValue)
                {
                    // OfType yields both crossovers and skips the FIR and parametric filters.
                    var filters = Filters.OfType<CrossoverFilter>();

                    foreach (var filter in filters)
                    {
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverNoFIRAlignmentStateDescriptor.Instance));
                    }
                }
                else
                {
                    var filters = Filters.OfType<CrossoverFilter>();

                    foreach (var filter in filters)
                    {
                        filter.Alignment.UpdateStateDetails(Equalizer.GetStateDetails<EnumerableStateDetails<CrossoverFilterAlignment>>(CrossoverAlignmentStateDescriptor.Instance));
                    }
                }

            }
        }

        /// <summary>
        /// The non-short-circuit |= makes every filter receive the operation even after one has
        /// matched. The result is true if at least one filter handled it.
        /// </summary>
        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
        {
            var found = false;

            foreach (var filter in Filters)
            {
                found |= ((KDSPOutputEqualizerFilter) filter)._UpdateChannelStatusOperationHandler(operation);
            }

            return found;
        }

        internal bool _UpdateCustomFilterParametersOperationHandler(UpdateCustomFilterParameters operation)
        {
            // Custom filter parameters concern only the FIR at index 0, so no other filter is
            // consulted.
            return ((CustomFIRFilter)Filters.First())._UpdateCustomFilterParameters(operation);
        }

        internal bool _UpdateCustomFilterTapsOperationHandler(UpdateCustomFilterTaps operation)
        {
            // Taps go to the FIR alone, in the same way as the parameter handler above.
            return ((CustomFIRFilter)Filters.First())._UpdateCustomFilterTaps(operation);
        }

        internal void _OnLinkDown()
        {
            // Every filter is cast to KDSPOutputEqualizerFilter, so a child of another type would
            // throw here and in the loops below.
            foreach (var item in Filters)
            {
                ((KDSPOutputEqualizerFilter) item)._OnLinkdDown();
            }
        }

        internal void _RealignRemoteStateFromEditableState()
        {
            foreach (var item in Filters)
            {
                ((KDSPOutputEqualizerFilter) item)._RealignRemoteStateFromEditableState();
            }
        }

        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            foreach (var item in Filters)
            {
                ((KDSPOutputEqualizerFilter) item)._PopulatePresetParameters(collection);
            }
        }

        internal void _PopulateLockingParameters(ChannelLockingParametersCollection collection)
        {
            foreach (var item in Filters)
            {
                ((KDSPOutputEqualizerFilter) item)._PopulateLockingParameters(collection);
            }
        }

        /// <summary>
        /// Imports the specified parameters effectively changing the state of the layer, reconfiguring the underlying filters.
        /// </summary>
        public void ImportParameters(ChannelParametersCollection collection)
        {
            // The typed foreach variable performs the cast to KDSPOutputEqualizerFilter
            // implicitly.
            foreach (KDSPOutputEqualizerFilter item in Filters)
            {
                item.ImportParameters(collection);
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // The layer status is one flat registry. "Version" is 1, and each child's keys are
            // prefixed with its index, so the first parametric filter's "Gain" becomes "id2_Gain".
            var status = new BaseStatus
            {
                Id = StatusHelper.GetContainerFullName(this)
            };

            status.Registry["Version"] = 1;
            // Reaches the device family through the owning equalizer, which must be a
            // KDSPOutputEqualizer for the cast to succeed.
            status.Registry.Add("DeviceFamilyId", ((KDSPOutputEqualizer) Equalizer).Channel.Module.Amplifier.Model.DeviceFamily.ID);

            var i = 0;

            foreach (var filter in Filters)
            {
                var child = ((IStatusAware)filter).GetStatus(operation);

                foreach (var record in child.Registry)
                {
                    status.Registry.Add("id" + i.ToString() + "_" + record.Key, record.Value);
                }

                i++;
            }

            return status;
        }

        /// <summary>
        /// Rebuilds one child's registry by keeping only the keys that carry its prefix and
        /// stripping that prefix. The trailing underscore keeps id 1 from matching keys of id 10 to
        /// 18, because "id10_Gain" does not start with "id1_".
        /// </summary>
        static BaseStatus ExtractChildStatus(BaseStatus layerStatus, int id)
        {
            var childStatus = new BaseStatus();

            foreach (var record in layerStatus.Registry)
            {
                var recordId = "id" + id.ToString() + "_";

                if (record.Key.StartsWith(recordId))
                {
                    var effectiveKey = record.Key.Remove(0, recordId.Length);
                    childStatus.Registry[effectiveKey] = record.Value;
                }
            }

            return childStatus;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            var version = 0;

            // A registry without "Version" is treated as layout 0.
            if (status.Registry.TryGetValue("Version", out object versionValue))
            {
                version = (int)versionValue;
            }

            switch (version)
            {
                // Layout 0 has no FIR entries, so numbering starts at the low-pass crossover:
                // "id0_" feeds the low-pass, "id1_" to "id16_" the parametrics and "id17_" the
                // high-pass. The FIR keeps its current state.
                case 0:
                {
                    var id = 0;

                    foreach (var filter in Filters)
                    {
                        // skipping the custom fir in version 0
                        if (filter is CustomFIRFilter)
                            continue;

                        var childStatus = ExtractChildStatus(status, id);
                        ((IStatusAware)filter).SetStatus(childStatus, operation);
                        id++;
                    }
                }
                break;
                // Layout 1 uses the same indexes GetStatus writes, with the FIR at "id0_". Version
                // numbers other than 0 and 1 match no case and leave every filter unchanged.
                case 1:
                {
                    var id = 0;

                    foreach (var filter in Filters)
                    {
                        var childStatus = ExtractChildStatus(status, id);
                        ((Filter)filter).SetStatus(childStatus, operation);
                        id++;

                    }
                    break;
                }
            }
        }
    }
}
