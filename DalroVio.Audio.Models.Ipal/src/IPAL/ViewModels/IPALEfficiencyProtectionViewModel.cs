using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.IPAL.ViewModels;

/// <summary>
/// ViewModel to be bound to <see cref="IPALEfficiencyProtection"/>
/// </summary>
public class IPALEfficiencyProtectionViewModel : GenericProcessingBlockViewModel<IPALEfficiencyProtection>, IViewModelCanApply
{
    /// <summary>
    /// Gets the ViewModel for <see cref="IPALEfficiencyProtection.Threshold"/>
    /// </summary>
    public ThresholdWithApplyViewModel Threshold
    {
        // Obtained from the component each time; this view model keeps no state of its own to
        // reset or dispose.
        get { return Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALEfficiencyProtection.Enable"/>
    /// </summary>
    public EnableWithApplyViewModel Enable
    { 
        get { return Model.Enable.GetViewModel<EnableWithApplyViewModel>(); } 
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
        // True when either the threshold or the enable switch differs from what was last applied.
        return Threshold.ShouldApply() || Enable.ShouldApply();
    }

    /// <inheritdoc />
    public void Apply()
    {
        Threshold.Apply();
        Enable.Apply();
    }

    /// <inheritdoc />
    public void Reset()
    {
        // Discards pending edits by copying the model's editable state back into each editor.
        Threshold.Value = Model.Threshold.EditableState;
        Enable.Value = Model.Enable.EditableState;
    }
}
