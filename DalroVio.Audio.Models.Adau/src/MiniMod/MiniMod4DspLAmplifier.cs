/*
 * Amplifier variant of the MiniMod 4 DSP-L model. Its unique id gains an "_AMPLIFIER" suffix, and
 * it creates MiniModAmplifier entities, the same type that GetCreateEntityType reports.
 */
using System;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MiniMod;

public class MiniMod4DspLAmplifier : BaseMiniMod4DspL
{
    public override string UniqueId
    {
        get
        {
            return base.UniqueId + "_AMPLIFIER";
        }
    }

    public override Type GetCreateEntityType()
    {
        return typeof(MiniModAmplifier);
    }

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new MiniModAmplifier(this, id);
    }

    public MiniMod4DspLAmplifier()
    {
    }

    public MiniMod4DspLAmplifier(params PresetEntry[] defaultPresets)
        : base(defaultPresets)
    {
    }
}
