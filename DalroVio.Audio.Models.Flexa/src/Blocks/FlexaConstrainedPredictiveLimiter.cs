/*
 * Describes a constrained predictive limiter block. It exposes its parameters as components, takes
 * their state details from a static registry that is filled once per type, and makes the block
 * visible whenever it gets enabled. GetStateDetailsInternal serves registry entries for the
 * block's own keys and passes every other key to the base class. The Enable change handler is
 * attached in InnerInitialize and detached in DisposeComponents, so those two must stay paired.
 * Status compatibility depends on the root entity's model supporting
 * ISupportConstrainedPredictiveLimiter, and the KFb and description setters send values as
 * commands addressed by the block path.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Attributes;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Flexa.Blocks;

public partial class FlexaConstrainedPredictiveLimiter : LockableBlockBase, ISupportBaseStatusValidation
{
    /// <summary>
    /// Registry shared by all instances and keyed by boxed StateDetailsEnum values. Enum equality
    /// also compares the enum type, so a member of another enum with the same numeric value does
    /// not match these entries.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsReg;
    /// <summary>
    /// Keys for the registry; each member name matches a component property of this block.
    /// </summary>
    public enum StateDetailsEnum
    {
        Enable,
        XMax,
        IMax,
        USpkMax,
        FcDrg,
        MultiBandEnable,
        EnablePkLim,
        AttackTimeSec,
        ReleaseTimeSec,
        THor,
        URefMax,
        Re,
        Le,
        R2,
        L2,
        Bl,
        MMs,
        RMs,
        CMs,
        Cbox,
        Mp,
        Cp,
        Rp,
        Ch,
        FcHp,
        KFb,
        Description
    }

    /// <summary>
    /// The component to enable/disable the Constrained Predictive Limiter.
    /// </summary>
    public Enable Enable { get; }

    /// <summary>
    /// Maximum Excursion (X_MAX).
    /// </summary>
    public DoubleComponent XMax { get; }

    /// <summary>
    /// The Maximum Current (I_MAX).
    /// </summary>
    public DoubleComponent IMax { get; }

    /// <summary>
    /// The Maximum Speaker Voltage (U_SPK_MAX).
    /// </summary>
    public DoubleComponent USpkMax { get; }

    /// <summary>
    /// Bass Extension parameter (FcDRG).
    /// </summary>
    public DoubleComponent FcDrg { get; }

    /// <summary>
    /// Enables the Constrained Predictive Limiter for multi-band module.
    /// </summary>
    public Enable MultiBandEnable { get; }

    /// <summary>
    /// Enables soft peak limitation.
    /// </summary>
    public Enable EnablePkLim { get; }

    /// <summary>
    /// Attack time in seconds.
    /// </summary>
    public DoubleComponent AttackTimeSec { get; }

    /// <summary>
    /// Release time in seconds.
    /// </summary>
    public DoubleComponent ReleaseTimeSec { get; }

    /// <summary>
    /// Time Horizon (t_hor).
    /// </summary>
    public DoubleComponent THor { get; }

    /// <summary>
    /// Peak rated voltage (U_REF_MAX).
    /// </summary>
    public DoubleComponent URefMax { get; }

    /// <summary>
    /// Speaker DC resistance (Re).
    /// </summary>
    public DoubleComponent Re { get; }

    /// <summary>
    /// Voice Coil Inductance at low current (Le).
    /// </summary>
    public DoubleComponent Le { get; }

    /// <summary>
    /// The R2 value.
    /// </summary>
    public DoubleComponent R2 { get; }

    /// <summary>
    /// Phase lag inductance (L2).
    /// </summary>
    public DoubleComponent L2 { get; }

    /// <summary>
    /// The Bl value.
    /// </summary>
    public DoubleComponent Bl { get; }

    /// <summary>
    /// Voice Coil Mass (Mms).
    /// </summary>
    public DoubleComponent MMs { get; }

    /// <summary>
    /// Mechanical resistance (Rms).
    /// </summary>
    public DoubleComponent RMs { get; }

    /// <summary>
    /// The mechanical compliance (Cms).
    /// </summary>
    public DoubleComponent CMs { get; }

    /// <summary>
    /// The acoustic compliance of the cabinet (Cbox).
    /// </summary>
    public DoubleComponent Cbox { get; }

    /// <summary>
    /// Port hydraulic mass (Mp).
    /// </summary>
    public DoubleComponent Mp { get; }

    /// <summary>
    /// Port hydraulic compliance (Cp).
    /// </summary>
    public DoubleComponent Cp { get; }

    /// <summary>
    /// Port hydraulic resitance (Rp).
    /// </summary>
    public DoubleComponent Rp { get; }

    /// <summary>
    /// The Ch value.
    /// </summary>
    public DoubleComponent Ch { get; }

    /// <summary>
    /// High Pass Filter Frequency for Speaker Protector (Hz).
    /// </summary>
    [LinkedByBlock(typeof(FlexaPeqFilter))]
    public DoubleComponent FcHp { get; }

    /// <summary>
    /// SPK Coefficients.
    /// </summary>
    [LinkedByBlock(typeof(FlexaPeqFilter))]
    public Taps KFb { get; }

    /// <summary>
    /// The Description.
    /// </summary>
    public StringComponent Description { get; }

    /// <summary>
    /// The IsVisible state link.
    /// </summary>
    public EditableComponent<bool> IsVisible { get; }

    /// <summary>
    /// The gain reduction meter for I_Max.
    /// </summary>
    public FlexaGainReductionMeter IMaxGainReduction { get; }

    /// <summary>
    /// The gain reduction meter for U_Spk_Max.
    /// </summary>
    public FlexaGainReductionMeter USpkMaxGainReduction { get; }

    /// <summary>
    /// The gain reduction meter for X_Max.
    /// </summary>
    public FlexaGainReductionMeter XMaxGainReduction { get; }

    /// <summary>
    /// The gain reduction meter for Total.
    /// </summary>
    public FlexaGainReductionMeter TotalGainReduction { get; }

    /// <summary>
    /// Number of KFb coefficients; the registered KFb default has exactly this many entries.
    /// </summary>
    public const int K_FB_LENGTH = 8;

    /// <summary>
    /// Runs once per type before first use and registers one entry for every StateDetailsEnum
    /// member. Dictionary.Add throws on a duplicate key, so registering a member twice makes the
    /// type initializer fail.
    /// </summary>
    static FlexaConstrainedPredictiveLimiter()
    {
        m_stateDetailsReg = new Dictionary<Enum, IStateDetails>();

        // The three switch entries, Enable, MultiBandEnable and EnablePkLim, all default to false.
        m_stateDetailsReg.Add(StateDetailsEnum.Enable, new BooleanStateDetails(false));

        // Each numeric entry passes five numbers and a unit. In every entry the first number lies
        // between the second and third, for example 0.008 between 0 and 0.05 here, and all of them
        // use UnitMeasure.None.
        m_stateDetailsReg.Add(StateDetailsEnum.XMax, new FloatCompatibleNumericalChangeableStateDetails(0.008, 0, 0.05, 0.0001, 5, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.IMax, new FloatCompatibleNumericalChangeableStateDetails(30, 0, 80, 0.1, 1, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.USpkMax, new FloatCompatibleNumericalChangeableStateDetails(150, 0, 800, 1, 1, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.FcDrg, new FloatCompatibleNumericalChangeableStateDetails(200, 0, 1000, 1, 1, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.MultiBandEnable, new BooleanStateDetails(false));

        m_stateDetailsReg.Add(StateDetailsEnum.EnablePkLim, new BooleanStateDetails(false));

        m_stateDetailsReg.Add(StateDetailsEnum.AttackTimeSec, new FloatCompatibleNumericalChangeableStateDetails(0, 0, 5, 0.001, 3, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.ReleaseTimeSec, new FloatCompatibleNumericalChangeableStateDetails(0.01, 0, 5, 0.001, 3, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.THor, new FloatCompatibleNumericalChangeableStateDetails(0.008, 0.001, 0.016, 0.001, 3, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.URefMax, new FloatCompatibleNumericalChangeableStateDetails(600, 0, 1000, 1, 1, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Re, new FloatCompatibleNumericalChangeableStateDetails(1.22914, 0.2, 20, 0.00001, 5, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Le, new FloatCompatibleNumericalChangeableStateDetails(0.0115843, 1e-07, 0.1, 1e-07, 0.001, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.R2, new FloatCompatibleNumericalChangeableStateDetails(3.01491, 0.02, 50, 0.00001, 5, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.L2, new FloatCompatibleNumericalChangeableStateDetails(0.00420322, 1e-08, 0.1, 1e-08, 0.001, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Bl, new FloatCompatibleNumericalChangeableStateDetails(16.7486, 1, 100, 0.0001, 4, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.MMs, new FloatCompatibleNumericalChangeableStateDetails(0.436926, 0.0001, 1, 1e-06, 6, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.RMs, new FloatCompatibleNumericalChangeableStateDetails(0.103849, 0.01, 30, 1e-06, 1, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.CMs, new FloatCompatibleNumericalChangeableStateDetails(1.6931E-05, 1E-09, 0.001, 1E-09, 1e-06, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Cbox, new FloatCompatibleNumericalChangeableStateDetails(1000, 1E-06, 1000000.0, 1E-06, 4, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Mp, new FloatCompatibleNumericalChangeableStateDetails(1000, 0.0002, 1000000.0, 0.0001, 4, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Cp, new FloatCompatibleNumericalChangeableStateDetails(1000, 1E-07, 1000000.0, 1E-07, 8, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Rp, new FloatCompatibleNumericalChangeableStateDetails(1000, 0.01, 1000000, 0.01, 4, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.Ch, new FloatCompatibleNumericalChangeableStateDetails(1000, 1E-06, 1000000.0, 1E-06, 8, UnitMeasure.None));

        m_stateDetailsReg.Add(StateDetailsEnum.FcHp, new FloatCompatibleNumericalChangeableStateDetails(5, 0, 22000, 0.1, 2, UnitMeasure.None));

        // KFb defaults to a leading 2 followed by seven zeros, which gives eight values to match
        // K_FB_LENGTH.
        double[] defaultValue = new double[] { 2, 0, 0, 0, 0, 0, 0, 0 };

        m_stateDetailsReg.Add(StateDetailsEnum.KFb, new StateDetails<IEnumerable<double>>(defaultValue));

        m_stateDetailsReg.Add(StateDetailsEnum.Description, new StateDetails<string>(string.Empty));

    }

    #region Constructor
    /// <summary>
    /// Forwards to the constructor that also takes an initial components list, passing null for
    /// that list.
    /// </summary>
    public FlexaConstrainedPredictiveLimiter(string blockId, IComponentContainer parent)
        : this(blockId, null, parent)
    {
    }
    #endregion Constructor

    #region Event Handlers
    /// <summary>
    /// Reacts only to changes of Enable's EditableState and ignores all other property
    /// notifications.
    /// </summary>
    private void enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Enable.EditableState))
        {
            return;
        }

        // The property pattern matches only a non-null Enable whose EditableState is true.
        // Enabling forces the block visible, but disabling leaves IsVisible as it is.
        if (sender is Enable { EditableState: true })
        {
            IsVisible.EditableState = true;
        }
    }
    #endregion Event Handlers

    #region Methods
    /// <summary>
    /// Builds a named gain reduction meter whose state details come from OutputProcessingLine's
    /// GainReductionDB key, looked up through this block. That key is not in m_stateDetailsReg, so
    /// the lookup falls through to the base class. The meter is then registered as a child
    /// component and returned so the caller can keep the reference.
    /// </summary>
    private FlexaGainReductionMeter addGainReduction(string name)
    {
        FlexaGainReductionMeter result = new(this, GetStateDetails<double>(OutputProcessingLine.StateDetailsEnum.GainReductionDB), name);
        AddComponent(result);

        return result;
    }

    /// <summary>
    /// Detaches the Enable handler before base disposal, undoing the subscription made in
    /// InnerInitialize.
    /// </summary>
    protected override void DisposeComponents()
    {
        Enable.PropertyChanged -= enable_PropertyChanged;

        base.DisposeComponents();
    }

    /// <summary>
    /// When the key is registered, the entry is cast with as. If the entry is not an
    /// IStateDetails&lt;T&gt; for the requested T, the result is null and the base class is not
    /// consulted.
    /// </summary>
    protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
    {
        if (m_stateDetailsReg.TryGetValue(objectId, out IStateDetails value))
        {
            return value as IStateDetails<T>;
        }

        // Keys outside the registry, such as OutputProcessingLine's GainReductionDB, are resolved
        // by the base class.
        return base.GetStateDetailsInternal<T>(objectId);
    }

    /// <summary>
    /// Subscribes only after base initialization, so Enable changes made before this point do not
    /// reach the handler.
    /// </summary>
    protected override void InnerInitialize()
    {
        base.InnerInitialize();

        Enable.PropertyChanged += enable_PropertyChanged;
    }

    /// <summary>
    /// Reports Incompatible when there is no root entity or when anything in the check throws.
    /// Otherwise the result comes from CheckStatusHelper.CheckForEnable, applied to the root model
    /// with ISupportConstrainedPredictiveLimiter as the required capability.
    /// </summary>
    public BaseStatusData CheckBaseStatusData(BaseStatus status)
    {
        try
        {

            IEntity rootEntity = RootEntity;
            return rootEntity == null ? BaseStatusData.Incompatible : CheckStatusHelper.CheckForEnable<ISupportConstrainedPredictiveLimiter>(status, rootEntity.Model);

        }
        catch
        {
            return BaseStatusData.Incompatible;
        }
    }

    /// <summary>
    /// Sends the coefficient list, passed through as given, in a SetDoubleArrayValue command
    /// addressed to the block path plus .KFb.
    /// </summary>
    private void setKFb(IEnumerable<double> value)
    {
        InvokeCommand(new SetDoubleArrayValue(value, GetBlockPath() + ".KFb"));
    }

    private void setDescription(string value)
    {
        // Addresses the lowercase .description path, unlike the property name Description.
        InvokeCommand(new SetStringValue(value, GetBlockPath() + ".description"));
    }
    #endregion Methods
}
