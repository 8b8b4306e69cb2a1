using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.MiniMod;

/// <summary>
/// MiniMod speaker entity: one Adau module, its architecture set by the preset's definition table.
/// </summary>
public class MiniMod : AdauBased, IActiveSpeaker
{
    public MiniMod(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
