/*
 * Read-only dual raised-cosine shelf filter that mirrors an advanced group's editable input
 * equalizer filter onto its reference filter. The constructor copies eight editable states once:
 * enable, both frequencies, both gains, both slopes and type. It then subscribes a handler to each
 * state's PropertyChanged so that later edits are copied too. Each handler copies only its own
 * state, reading the current value from AdvancedGroupReferenceFilter. Dispose detaches all eight
 * handlers; until then the source filter's events keep this object reachable.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Entities;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Flexa
{
    public class InputEqualizerGroupReadOnlyFilter : DualRaisedCosineShelfReadOnlyFilter
    {
        /// <summary>
        /// Source of every mirrored value. It is set in the constructor and cleared in Dispose.
        /// </summary>
        public InputEqualizerEditableFilter AdvancedGroupReferenceFilter { get; private set; }
        /// <summary>
        /// The base constructor receives referenceFilter and parent first. This body then links the
        /// source filter to it.
        /// </summary>
        public InputEqualizerGroupReadOnlyFilter(Common.Equalizers.Filters.DualRaisedCosineShelfFilter referenceFilter, InputEqualizerEditableFilter advancedGroupReferenceFilter, IComponentContainer parent)
            : base(referenceFilter, parent)
        {
            AdvancedGroupReferenceFilter = advancedGroupReferenceFilter;

            // The source must be the KDSPSeries input-equalizer shelf filter; any other type makes
            // this cast throw InvalidCastException.
            var filter = (KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)advancedGroupReferenceFilter;
            var advancedGroupReference = referenceFilter;

            // Copy states for initial value
            advancedGroupReference.Enable.EditableState = filter.Enable.EditableState;
            // From here on, every PropertyChanged raised by the source Enable state re-copies its
            // whole EditableState, whatever property name the event carries.
            filter.Enable.PropertyChanged += Enable_PropertyChanged;

            advancedGroupReference.FrequencyA.EditableState = filter.FrequencyA.EditableState;
            filter.FrequencyA.PropertyChanged += FrequencyA_PropertyChanged;

            advancedGroupReference.FrequencyB.EditableState = filter.FrequencyB.EditableState;
            filter.FrequencyB.PropertyChanged += FrequencyB_PropertyChanged;

            advancedGroupReference.GainA.EditableState = filter.GainA.EditableState;
            filter.GainA.PropertyChanged += GainA_PropertyChanged;

            advancedGroupReference.GainB.EditableState = filter.GainB.EditableState;
            filter.GainB.PropertyChanged += GainB_PropertyChanged;

            advancedGroupReference.Type.EditableState = filter.Type.EditableState;
            filter.Type.PropertyChanged += Type_PropertyChanged;

            advancedGroupReference.SlopeA.EditableState = filter.SlopeA.EditableState;
            filter.SlopeA.PropertyChanged += SlopeA_PropertyChanged;

            advancedGroupReference.SlopeB.EditableState = filter.SlopeB.EditableState;
            filter.SlopeB.PropertyChanged += SlopeB_PropertyChanged;
        }

        /// <summary>
        /// All eight handlers follow the same pattern. They ignore sender and e, read the value
        /// back through AdvancedGroupReferenceFilter cast to the KDSPSeries shelf type, and write
        /// it to the matching state of ReferenceFilter cast to the common shelf type.
        /// </summary>
        private void SlopeB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).SlopeB.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).SlopeB.EditableState;
        }
        private void SlopeA_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).SlopeA.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).SlopeA.EditableState;
        }
        private void Type_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).Type.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).Type.EditableState;
        }
        private void GainB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).GainB.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).GainB.EditableState;
        }
        private void GainA_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).GainA.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).GainA.EditableState;
        }
        private void FrequencyB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).FrequencyB.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).FrequencyB.EditableState;
        }
        private void FrequencyA_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).FrequencyA.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).FrequencyA.EditableState;
        }
        private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter).Enable.EditableState = ((KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter)AdvancedGroupReferenceFilter).Enable.EditableState;
        }
        /// <summary>
        /// Handlers are detached only on a disposing call, and only while
        /// AdvancedGroupReferenceFilter still holds a KDSPSeries shelf filter. A second Dispose
        /// finds it null and goes straight to the base call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var filter = AdvancedGroupReferenceFilter as KDSPSeries.InputEqualizer.DualRaisedCosineShelfFilter;
                if (filter != null)
                {
                    // The local variable keeps the source reachable for the eight unsubscriptions
                    // below after the property is cleared.
                    AdvancedGroupReferenceFilter = null;
                    filter.Enable.PropertyChanged -= Enable_PropertyChanged;
                    filter.FrequencyA.PropertyChanged -= FrequencyA_PropertyChanged;
                    filter.FrequencyB.PropertyChanged -= FrequencyB_PropertyChanged;
                    filter.GainA.PropertyChanged -= GainA_PropertyChanged;
                    filter.GainB.PropertyChanged -= GainB_PropertyChanged;
                    filter.Type.PropertyChanged -= Type_PropertyChanged;
                    filter.SlopeA.PropertyChanged -= SlopeA_PropertyChanged;
                    filter.SlopeB.PropertyChanged -= SlopeB_PropertyChanged;
                }
            }
            // The base class is disposed in every case, after this class has released its own
            // subscriptions.
            base.Dispose(disposing);
        }
    }
}
