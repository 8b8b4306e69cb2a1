/*
 * Amplifier variant of the M-Drive DSP-L model. Its unique id appends "_AMPLIFIER" to the base id,
 * so it differs from the speaker model's id. It creates MDriveAmplifier entities, and
 * GetCreateEntityType reports that same type.
 */
using System;
using DalroVio.Adau;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MDrive;

public class MDriveDspLAmplifier : BaseMDriveDspL
{
    public override string UniqueId
    {
        get
        {
            return base.UniqueId + "_AMPLIFIER";
        }
    }

    public MDriveDspLAmplifier()
    {
    }

    public MDriveDspLAmplifier(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new MDriveAmplifier(this, id);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(MDriveAmplifier);
    }
}
