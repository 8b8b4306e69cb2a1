using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.DigiMod;

/// <summary>
/// D-Cell active speaker entity (DalroVio.Audio.Models.Adau.DCell's D-Cell 504 models create it): one Adau module, its architecture set by
/// the preset's definition table.
/// </summary>
public class DCell : AdauBased, IActiveSpeaker
{
    public DCell(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
