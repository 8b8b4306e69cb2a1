/*
 * Specializes the current limiter block. It overrides three base limiter state details with ampere
 * and second ranges, refuses incompatible statuses, and makes the block visible whenever it is
 * enabled. State detail lookups check the static registry first and fall back to the base class.
 * The Enable handler is attached in InnerInitialize and detached in DisposeComponents, and
 * SetStatus applies a status only when the root model supports ISupportCurrentLimiter.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Commands;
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
using IComponent = DalroVio.Entities.Components.IComponent;
using System.IO;

namespace DalroVio.Audio.Models.Flexa.Blocks;

public class FlexaCurrentLimiter : CurrentLimiterProcessingBlock, ISupportBaseStatusValidation
{
    /// <summary>
    /// Protected and static, so the same three overrides apply to every instance and are visible to
    /// derived classes.
    /// </summary>
    protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsReg = new();

    static FlexaCurrentLimiter()
    {
        // Keys come from BaseLimiterProcessingBlock.StateDetailsEnum, so these entries take
        // precedence over the base class's details for the same keys.
        m_StateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.StandardThreshold, new NumericalChangeableStateDetails(80, .1, 80, .01, 5, UnitMeasure.Ampere));
        m_StateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.InputFilterAttackTimeSec, new NumericalChangeableStateDetails(1, .01, 30, .01, 1, UnitMeasure.Second));
        m_StateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.InputFilterReleaseTimeSec, new NumericalChangeableStateDetails(4, .01, 30, .01, 1, UnitMeasure.Second));
    }

    #region Constructor
    public FlexaCurrentLimiter(string blockId, IComponentContainer parent)
        : base(blockId, parent)
    {
    }

    /// <summary>
    /// Initializes a new FlexaCurrentLimiter component.
    /// </summary>
    /// <param name="blockId">Identifier of the module</param>
    /// <param name="components">The initialization components list.</param>
    /// <param name="parent">Module parent container (if any)</param>
    public FlexaCurrentLimiter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) :
        base(blockId, components, parent)
    {
    }
    #endregion Constructor

    #region Methods
    protected override void InnerInitialize()
    {
        base.InnerInitialize();

        Enable.PropertyChanged += Enable_PropertyChanged;
    }

    /// <summary>
    /// Only an EditableState change to true makes the block visible; turning Enable off does not
    /// hide it, and senders that are not Enable are ignored.
    /// </summary>
    private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Enable.EditableState))
        {
            return;
        }

        if (sender is not Enable enb)
        {
            return;
        }

        if (enb.EditableState)
            IsVisible.EditableState = true;
    }

    /// <summary>
    /// Base disposal runs before the handler is detached, reversing the subscription made in
    /// InnerInitialize.
    /// </summary>
    protected override void DisposeComponents()
    {
        base.DisposeComponents();
        Enable.PropertyChanged -= Enable_PropertyChanged;
    }

    /// <summary>
    /// A registered key returns its entry cast to IStateDetails&lt;T&gt;, which is null if the
    /// types differ; unregistered keys go to the base class.
    /// </summary>
    protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
    {
        IStateDetails<T> result;
        if (m_StateDetailsReg.ContainsKey(objectId))
        {
            result = m_StateDetailsReg[objectId] as IStateDetails<T>;
        }
        else
        {
            result = base.GetStateDetailsInternal<T>(objectId);
        }

        return result;
    }

    /// <summary>
    /// Returns the Maximum of the CurrentLimiter max-threshold details, or negative infinity when
    /// those details are missing or are not NumericalChangeableStateDetails.
    /// </summary>
    public override double GetDefaultMaxSupportedThreshold()
    {
        var stateDetails = GetStateDetails<double>(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter) as NumericalChangeableStateDetails;
        return stateDetails?.Maximum ?? double.NegativeInfinity;
    }

    /// <summary>
    /// Throws InvalidDataException for an incompatible status and returns without changes when
    /// there is no root entity or its model lacks ISupportCurrentLimiter. Otherwise it applies the
    /// status through the base class.
    /// </summary>
    public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
    {
        if (CheckBaseStatusData(status) == BaseStatusData.Incompatible)
        {
            throw new InvalidDataException("Invlid status");
        }

        IEntity rootEntity = RootEntity;
        if (rootEntity == null || rootEntity.Model is not ISupportCurrentLimiter)
        {
            return;
        }

        base.SetStatus(status, operation);
        // Checked after the base applies the status, so a status that leaves the limiter enabled
        // also leaves it visible without relying on the change handler.
        if (Enable.EditableState)
            IsVisible.EditableState = true;
    }

    /// <summary>
    /// A null root entity or any exception during the check yields Incompatible; otherwise
    /// CheckStatusHelper.CheckForEnable decides, using ISupportCurrentLimiter and the root model.
    /// </summary>
    public BaseStatusData CheckBaseStatusData(BaseStatus status)
    {
        try
        {
            IEntity rootEntity = RootEntity;
            return rootEntity == null ? BaseStatusData.Incompatible : CheckStatusHelper.CheckForEnable<ISupportCurrentLimiter>(status, rootEntity.Model);
        }
        catch
        {
            return BaseStatusData.Incompatible;
        }
    }
    #endregion Methods
}
