using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.DigiMod;

/// <summary>
/// DigiMod speaker entity: one Adau module, its architecture set by the preset's definition table.
/// </summary>
public class DigiMod : AdauBased, IActiveSpeaker
{
    public DigiMod(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
