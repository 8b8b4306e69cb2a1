/*
 * Describes the M-Drive loudspeaker model line on top of the shared Adau model base. It fixes the
 * DSP blocks, the device family and the identity strings. Each identity string is the base value
 * with an M-Drive prefix or suffix added, so subclasses only supply a version and presets.
 * Entities made from it are MDrive instances. State-detail lookups check a small static register
 * before deferring to the base model.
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

namespace DalroVio.Audio.Models.Adau.MDrive;

public abstract class BaseMDriveModel : AdauBasedModel
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards, through
    /// TryExtractStateDetails; every M-Drive subclass shares this single instance.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    public override IDeviceFamily DeviceFamily
    {
        get
        {
            // A new family object is built on every read, not cached.
            return new MDriveModelFamily();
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
            return base.CompatibilityId + "_MDRIVE";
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
            return "M-Drive Series";
        }
    }

    public override string Name
    {
        get
        {
            return "M-Drive " + base.Name;
        }
    }

    public override string UniqueId
    {
        get
        {
            return "M-Drive " + base.UniqueId;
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

    static BaseMDriveModel()
    {
        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        // Registers the watt-based bridged RMS limiter threshold details. The numbers are passed
        // to the details constructor as given. Because of this entry, lookups for that descriptor
        // are answered here and never reach the base model.
        m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.0, 13.0, 200.0, 1.0, 20.0, UnitMeasure.Watt));
    }

    internal BaseMDriveModel(string version, params PresetEntry[] defaultPresets)
        : base(version, defaultPresets)
    {
    }

    internal BaseMDriveModel(string version)
        : base(version, Array.Empty<PresetEntry>())
    {
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new MDrive(this, id);
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        // The local register wins. Only a descriptor missing from it is passed on to the base
        // lookup, which then overwrites details with its own result.
        return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
               base.TryExtractStateDetails(descriptor, out details);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(MDrive);
    }
}
