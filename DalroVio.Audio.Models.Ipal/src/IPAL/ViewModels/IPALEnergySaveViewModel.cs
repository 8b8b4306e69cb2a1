using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.IPAL.ViewModels;

/// <summary>
/// ViewModel to be bound to <see cref="IPALEnergySave"/>
/// </summary>
public class IPALEnergySaveViewModel : GenericProcessingBlockViewModel<IPALEnergySave>, IViewModelCanApply
{
    /// <summary>
    /// Gets the ViewModel for <see cref="IPALEnergySave.Threshold"/>
    /// </summary>
    public ThresholdWithApplyViewModel Threshold
    {
        // Obtained from the component each time; nothing here is cached, so Reset only rewrites
        // editor values.
        get { return Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALEnergySave.ActivationTime"/>
    /// </summary>
    public DoubleComponentWithApplyViewModel ActivationTime
    {
        get { return Model.ActivationTime.GetViewModel<DoubleComponentWithApplyViewModel>(); }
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
        // True when the threshold or the activation time still holds an unapplied edit.
        return Threshold.ShouldApply() || ActivationTime.ShouldApply();
    }

    /// <inheritdoc />
    public void Apply()
    {
        // Threshold is applied before activation time; both are applied regardless of which one
        // changed.
        Threshold.Apply();
        ActivationTime.Apply();
    }

    /// <inheritdoc />
    public void Reset()
    {
        // Restores both editors to the model's editable state, dropping any pending edits.
        Threshold.Value = Model.Threshold.EditableState;
        ActivationTime.Value = Model.ActivationTime.EditableState;
    }
}
