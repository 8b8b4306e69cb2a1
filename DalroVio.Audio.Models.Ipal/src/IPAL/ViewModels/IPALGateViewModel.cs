using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.IPAL.ViewModels;

/// <summary>
/// ViewModel to be bound to <see cref="IPALGate"/>
/// </summary>
public class IPALGateViewModel : GenericProcessingBlockViewModel<IPALGate>, IViewModelCanApply
{
    /// <summary>
    /// Gets the ViewModel for <see cref="IPALGate.Threshold"/>
    /// </summary>
    public ThresholdWithApplyViewModel Threshold
    {
        // Obtained from the component each time; the gate keeps no cached editors to dispose.
        get { return Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALGate.Attenuation"/>
    /// </summary>
    public DoubleComponentWithApplyViewModel Attenuation
    {
        get { return Model.Attenuation.GetViewModel<DoubleComponentWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALGate.HoldTime"/>
    /// </summary>
    public DoubleComponentWithApplyViewModel HoldTime
    {

        get { return Model.HoldTime.GetViewModel<DoubleComponentWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the Description
    /// </summary>
    public string Description
    {
        get { return Model.Description; }
    }

    /// <inheritdoc />
    public bool ShouldApply()
    {
        // Any one of threshold, attenuation or hold time with a pending edit marks the gate as
        // needing apply.
        return Threshold.ShouldApply() || Attenuation.ShouldApply() || HoldTime.ShouldApply();
    }

    /// <inheritdoc />
    public void Apply()
    {
        // Applied in threshold, attenuation, hold time order on every call.
        Threshold.Apply();
        Attenuation.Apply();
        HoldTime.Apply();
    }

    /// <inheritdoc />
    public void Reset()
    {
        // Each editor returns to the model's editable state, so ShouldApply is false afterwards if
        // the editors compare against that state.
        Threshold.Value = Model.Threshold.EditableState;
        Attenuation.Value = Model.Attenuation.EditableState;
        HoldTime.Value = Model.HoldTime.EditableState;
    }
}
