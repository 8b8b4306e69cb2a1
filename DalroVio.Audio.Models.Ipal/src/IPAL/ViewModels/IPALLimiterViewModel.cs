using System.ComponentModel;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.Localization;
using DalroVio.Entities.Firmware;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.IPAL.ViewModels;

/// <summary>
/// ViewModel to be bound to <see cref="BaseIPALLimiter"/>
/// </summary>
public class IPALLimiterViewModel : GenericProcessingBlockViewModel<BaseIPALLimiter>, IViewModelCanApply
{
    /// <summary>
    /// Defaults to showing the enable switch; GeneralOptionsViewModel turns it off for some
    /// limiters.
    /// </summary>
    private bool m_ShowEnable = true;
    /// <summary>
    /// Pending copy of Model.Enable0; it only reaches the model in Apply, so ShouldApply compares
    /// the two directly.
    /// </summary>
    private bool m_spareEnable0;
    /// <summary>
    /// Starts with no formula, which matches SpareEnable0 being false before a model is assigned.
    /// </summary>
    private IMathematicalFormula m_thresholdMath = MathematicalFormula.Nothing;

    /// <summary>
    /// Gets the ViewModel for <see cref="BaseIPALLimiter.Gain"/>
    /// </summary>
    public GainWithApplyViewModel Gain
    {
        get { return Model.Gain.GetViewModel<GainWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="BaseIPALLimiter.Enable"/>
    /// </summary>
    public EnableWithApplyViewModel Enable
    {
        get { return Model.Enable.GetViewModel<EnableWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="BaseIPALLimiter.Threshold"/>
    /// </summary>
    public ThresholdWithApplyViewModel Threshold
    {
        get { return Model.Threshold.GetViewModel<ThresholdWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="BaseIPALLimiter.AttackTime"/>
    /// </summary>
    public DoubleComponentWithApplyViewModel AttackTime
    {
        get { return Model.AttackTime.GetViewModel<DoubleComponentWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="BaseIPALLimiter.ReleaseTime"/>
    /// </summary>
    public DoubleComponentWithApplyViewModel ReleaseTime
    {
        get { return Model.ReleaseTime.GetViewModel<DoubleComponentWithApplyViewModel>(); }
    }

    /// <summary>
    /// Gets if <see cref="IPALLimiterViewModel.Gain"/> is used
    /// </summary>
    public bool UseGain
    {
        get { return Model.UseGain; }
    }

    /// <summary>
    /// Gets if <see cref="BaseIPALLimiter.AttackTime"/> is used
    /// </summary>
    public bool UseAttack
    {
        get { return Model.UseAttack; }
    }

    /// <summary>
    /// Gets if <see cref="BaseIPALLimiter.ReleaseTime"/> is used
    /// </summary>
    public bool UseRelease
    {
        get { return Model.UseRelease; }
    }

    /// <summary>
    /// Gets if the model supports <see cref="IPALLimiterViewModel.SpareEnable0"/>
    /// </summary>
    public bool UseSpareEnable0
    {
        get { return Model.UseSpareEnable0; }
    }

    /// <summary>
    /// Gets and sets the enable of the limiter mode
    /// </summary>
    public bool SpareEnable0
    {
        get { return m_spareEnable0; }
        set
        {
            // Returning early on an unchanged value avoids re-pushing state details to the model
            // on every model notification.
            if (m_spareEnable0 == value)
            {
                return;
            }
            m_spareEnable0 = value;
            OnPropertyChanged(nameof(SpareEnable0));

            // Only the voltage RMS limiter switches its threshold formula and attack-time and
            // threshold state details with this flag; other limiters just store the value.
            if (Model is IPALVoltageRMSLimiter)
            {
                // update visible forumula
                ThresholdMath = value ? IPALVoltageRMSLimiter.InputModeForumula : MathematicalFormula.Nothing;

                // update AttackTime  sd
                Model.AttackTime.UpdateStateDetails(value
                    ? IPALVoltageRMSLimiter.InputModeAttacktimeSd
                    : Model.GetStateDetails<double>(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime));

                // update Threshold  sd
                Model.Threshold.UpdateStateDetails(value
                    ? IPALVoltageRMSLimiter.InputModeThresholdSd
                    : Model.GetStateDetails<double>(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold));
            }
        }
    }

    /// <summary>
    /// Gets the string to be shown if the enable0 is true 
    /// </summary>
    public string SpareEnable0LabelTrue
    {
        // Resource key is built from the concrete model type, so each limiter subclass needs its
        // own true and false entries.
        get { return LocalizationManager.GetResource<string>(Helper.LocalizationSource, $"{Model.GetType().Name}_SpareEnable0Label_true"); }
    }

    /// <summary>
    /// Gets the string to be shown if the enable0 is false 
    /// </summary>
    public string SpareEnable0LabelFalse
    {
        get { return LocalizationManager.GetResource<string>(Helper.LocalizationSource, $"{Model.GetType().Name}_SpareEnable0Label_false"); }
    }

    /// <summary>
    /// Gets the MinFw for enable 0
    /// </summary>
    public FirmwareVersion SpareEnable0MinFwVersion
    {
        get
        {
            // Falls back to FirmwareVersion.Empty when the model gives none, so bindings never
            // receive null.
            return Model.SpareEnable0MinFwVersion ?? FirmwareVersion.Empty;
        }
    }

    /// <summary>
    /// Gets the Description
    /// </summary>
    public string Description
    {
        get { return Model.Description; }
    }

    /// <summary>
    /// Gets and sets if the enable is shown
    /// </summary>
    public bool ShowEnable
    {
        get { return m_ShowEnable; }

        set
        {
            if (m_ShowEnable == value)
            {
                return;
            }

            m_ShowEnable = value;
            OnPropertyChanged(nameof(ShowEnable));
        }
    }


    /// <summary>
    /// Gets the equation to be shown in the threshold label
    /// </summary>
    public IMathematicalFormula ThresholdMath
    {
        get { return m_thresholdMath; }
        set
        {
            if (m_thresholdMath == value)
            {
                return;
            }

            m_thresholdMath = value;
            OnPropertyChanged(nameof(ThresholdMath));
        }
    }

    /// <inheritdoc />
    protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnModelPropertyChanged(sender, e);

        // Keeps the pending flag in step when the model's Enable0 changes, which also discards any
        // unapplied edit of it.
        if (e.PropertyName == nameof(Model.Enable0))
        {
            SpareEnable0 = Model.Enable0;
        }
    }

    /// <inheritdoc />
    protected override void OnModelAssigned()
    {
        base.OnModelAssigned();

        // Seeds the pending flag from the model so a fresh view model reports nothing to apply for
        // it; for the RMS limiter this also sets the formula and state details.
        SpareEnable0 = Model.Enable0;
    }

    /// <inheritdoc />
    public void Reset()
    {
        Gain.Value = Model.Gain.EditableState;
        Enable.Value = Model.Enable.EditableState;
        Threshold.Value = Model.Threshold.EditableState;
        AttackTime.Value = Model.AttackTime.EditableState;
        ReleaseTime.Value = Model.ReleaseTime.EditableState;
        // Goes through the setter, so the RMS limiter's formula and state details follow the
        // restored value.
        SpareEnable0 = Model.Enable0;
    }

    /// <inheritdoc />
    public bool ShouldApply()
    {
        // SpareEnable0 has no editor of its own and is compared straight against the model.
        return Gain.ShouldApply() || Enable.ShouldApply() || Threshold.ShouldApply() ||
               AttackTime.ShouldApply() || ReleaseTime.ShouldApply() || SpareEnable0 != Model.Enable0;
    }

    /// <inheritdoc />
    public void Apply()
    {
        Gain.Apply();
        Enable.Apply();
        Threshold.Apply();
        AttackTime.Apply();
        ReleaseTime.Apply();

        // Written after the other components are applied; the model's change notification then
        // sets SpareEnable0 to the same value, which returns early.
        Model.Enable0 = SpareEnable0;
    }
}
