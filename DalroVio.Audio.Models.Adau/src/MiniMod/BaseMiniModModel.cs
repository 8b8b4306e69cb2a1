/*
 * Describes the MiniMod model line on the shared Adau model base, following the same pattern as
 * the M-Drive base. Manufacturer, category and description are fixed strings. Name and unique id
 * get a MiniMod prefix, the compatibility id gets a _MINIMOD suffix, and every read returns a
 * fresh MiniModModelFamily. Entities it creates are MiniMod instances. Its static register holds
 * only the bridged RMS limiter threshold, and subclasses that consult their own register first can
 * override that entry.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.MiniMod;

public abstract class BaseMiniModModel : AdauBasedModel
{
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    static BaseMiniModModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        // Watt-based bridged RMS limiter details. BaseMiniMod4DspL registers its own entry for the
        // same descriptor, and that entry takes precedence for its models.
        m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.0, 13.0, 200.0, 1.0, 20.0, UnitMeasure.Watt));
    }

    public override IDeviceFamily DeviceFamily
    {
        get
        {
            return new MiniModModelFamily();
        }
    }

    public override DspType DspType
    {
        get
        {
            return DspType.BassDspConfiguration | DspType.MidDsp | DspType.HighDsp;
        }
    }

    public override string CompatibilityId
    {
        get
        {
            return base.CompatibilityId + "_MINIMOD";
        }
    }

    public override string Manufacturer
    {
        get
        {
            return "Garsalin";
        }
    }

    public override string Category
    {
        get
        {
            return "MiniMod Series";
        }
    }

    public override string Name
    {
        get
        {
            return "MiniMod " + base.Name;
        }
    }

    public override string UniqueId
    {
        get
        {
            // Subclasses that add a suffix, such as MiniMod4DspLAmplifier, build on this prefixed
            // id.
            return "MiniMod " + base.UniqueId;
        }
    }

    public override string Description
    {
        get
        {
            return "The evolution of high end active loudspeakers";
        }
    }

    public override bool AreEntitiesDetailed
    {
        get
        {
            return true;
        }
    }

    internal BaseMiniModModel(string version, params PresetEntry[] defaultPresets)
        : base(version, defaultPresets)
    {
    }

    /// <summary>
    /// Equivalent to the other constructor with no presets. A call passing only a version binds
    /// here, because the normal form is preferred over the expanded params form.
    /// </summary>
    internal BaseMiniModModel(string version)
        : base(version, Array.Empty<PresetEntry>())
    {
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new MiniMod(this, id);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(MiniMod);
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }
}
