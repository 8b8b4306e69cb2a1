using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Entities.Amplifiers;

/// <summary>
/// Rack amplifier built on one Adau module; each module's architecture is set by the preset's
/// definition table.
/// </summary>
public class AdauRackAmplifier : AdauBased
{
    public AdauRackAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
