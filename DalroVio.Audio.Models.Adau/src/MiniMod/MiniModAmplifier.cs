using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.MiniMod;

/// <summary>
/// MiniMod amplifier entity: one Adau module, its architecture set by the preset's definition table.
/// </summary>
public class MiniModAmplifier : AdauBased
{
    public MiniModAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
