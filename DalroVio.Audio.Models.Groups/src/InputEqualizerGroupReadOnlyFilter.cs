/*
 * Makes a read-only filter follow a second dual raised-cosine shelf filter from the advanced
 * group. The constructor copies the EditableState of eight parameters (Enable, FrequencyA,
 * FrequencyB, GainA, GainB, Type, SlopeA, SlopeB) from the advanced-group filter onto the
 * reference filter. It then subscribes to each source parameter's PropertyChanged so later edits
 * keep being copied across. Disposal first detaches all eight handlers in DisposeComponents, then
 * clears the advanced-group reference in DisposeReferences.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Entities;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Groups;

public class InputEqualizerGroupReadOnlyFilter : DualRaisedCosineShelfReadOnlyFilter
{
    /// <summary>
    /// Source of every mirrored value. Its private setter is used only by the constructor and by
    /// DisposeReferences, which sets it to null.
    /// </summary>
    public DualRaisedCosineShelfFilter AdvancedGroupReferenceFilter { get; private set; }

    public InputEqualizerGroupReadOnlyFilter(DualRaisedCosineShelfFilter referenceFilter,
        DualRaisedCosineShelfFilter advancedGroupReferenceFilter, IComponentContainer parent) : base(referenceFilter,
        parent)
    {
        AdvancedGroupReferenceFilter = advancedGroupReferenceFilter;

        // Each pair copies the current value before subscribing, so the reference filter starts in
        // step even if the source never changes again.
        referenceFilter.Enable.EditableState = advancedGroupReferenceFilter.Enable.EditableState;
        advancedGroupReferenceFilter.Enable.PropertyChanged += Enable_PropertyChanged;

        referenceFilter.FrequencyA.EditableState = advancedGroupReferenceFilter.FrequencyA.EditableState;
        advancedGroupReferenceFilter.FrequencyA.PropertyChanged += FrequencyA_PropertyChanged;

        referenceFilter.FrequencyB.EditableState = advancedGroupReferenceFilter.FrequencyB.EditableState;
        advancedGroupReferenceFilter.FrequencyB.PropertyChanged += FrequencyB_PropertyChanged;

        referenceFilter.GainA.EditableState = advancedGroupReferenceFilter.GainA.EditableState;
        advancedGroupReferenceFilter.GainA.PropertyChanged += GainA_PropertyChanged;

        referenceFilter.GainB.EditableState = advancedGroupReferenceFilter.GainB.EditableState;
        advancedGroupReferenceFilter.GainB.PropertyChanged += GainB_PropertyChanged;

        referenceFilter.Type.EditableState = advancedGroupReferenceFilter.Type.EditableState;
        advancedGroupReferenceFilter.Type.PropertyChanged += Type_PropertyChanged;

        referenceFilter.SlopeA.EditableState = advancedGroupReferenceFilter.SlopeA.EditableState;
        advancedGroupReferenceFilter.SlopeA.PropertyChanged += SlopeA_PropertyChanged;

        referenceFilter.SlopeB.EditableState = advancedGroupReferenceFilter.SlopeB.EditableState;
        advancedGroupReferenceFilter.SlopeB.PropertyChanged += SlopeB_PropertyChanged;
    }

    /// <summary>
    /// Copies the source's EditableState whatever property changed, since e.PropertyName is not
    /// checked. The cast assumes ReferenceFilter is the DualRaisedCosineShelfFilter that the
    /// constructor passed to the base class. The seven handlers below follow the same pattern, one
    /// parameter each.
    /// </summary>
    private void SlopeB_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).SlopeB.EditableState =
            AdvancedGroupReferenceFilter.SlopeB.EditableState;
    }

    private void SlopeA_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).SlopeA.EditableState =
            AdvancedGroupReferenceFilter.SlopeA.EditableState;
    }

    private void Type_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).Type.EditableState =
            AdvancedGroupReferenceFilter.Type.EditableState;
    }

    private void GainB_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).GainB.EditableState =
            AdvancedGroupReferenceFilter.GainB.EditableState;
    }

    private void GainA_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).GainA.EditableState =
            AdvancedGroupReferenceFilter.GainA.EditableState;
    }

    private void FrequencyB_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).FrequencyB.EditableState =
            AdvancedGroupReferenceFilter.FrequencyB.EditableState;
    }

    private void FrequencyA_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).FrequencyA.EditableState =
            AdvancedGroupReferenceFilter.FrequencyA.EditableState;
    }

    private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ((DualRaisedCosineShelfFilter)ReferenceFilter).Enable.EditableState =
            AdvancedGroupReferenceFilter.Enable.EditableState;
    }

    /// <summary>
    /// Detaches the eight handlers subscribed in the constructor, so the source filter's events
    /// stop calling into this instance once it is disposed.
    /// </summary>
    protected override void DisposeComponents()
    {
        // The null check skips detaching when AdvancedGroupReferenceFilter has already been
        // cleared by DisposeReferences.
        var filter = AdvancedGroupReferenceFilter;
        if (filter != null)
        {
            filter.Enable.PropertyChanged -= Enable_PropertyChanged;
            filter.FrequencyA.PropertyChanged -= FrequencyA_PropertyChanged;
            filter.FrequencyB.PropertyChanged -= FrequencyB_PropertyChanged;
            filter.GainA.PropertyChanged -= GainA_PropertyChanged;
            filter.GainB.PropertyChanged -= GainB_PropertyChanged;
            filter.Type.PropertyChanged -= Type_PropertyChanged;
            filter.SlopeA.PropertyChanged -= SlopeA_PropertyChanged;
            filter.SlopeB.PropertyChanged -= SlopeB_PropertyChanged;
        }

        base.DisposeComponents();
    }

    /// <summary>
    /// Clears this class's reference before the base class clears its own references.
    /// </summary>
    protected override void DisposeReferences() {
        this.AdvancedGroupReferenceFilter = null;
        base.DisposeReferences();
    }
}
