using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.LiteMod;

/// <summary>
/// LiteMod speaker entity: one Adau module, its architecture set by the preset's definition table.
/// </summary>
public class LiteMod : AdauBased, IActiveSpeaker
{
    public LiteMod(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
