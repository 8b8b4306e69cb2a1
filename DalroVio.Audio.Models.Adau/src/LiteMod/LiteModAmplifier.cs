using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.LiteMod;

/// <summary>
/// LiteMod amplifier entity: one Adau module, its architecture set by the preset's definition table.
/// </summary>
public class LiteModAmplifier : AdauBased
{
    public LiteModAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
