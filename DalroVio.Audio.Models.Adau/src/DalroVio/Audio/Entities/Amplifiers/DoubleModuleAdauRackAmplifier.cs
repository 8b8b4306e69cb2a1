using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Entities.Amplifiers;

/// <summary>
/// Rack amplifier built on two Adau modules; each module's architecture is set by the preset's
/// definition table.
/// </summary>
public class DoubleModuleAdauRackAmplifier : AdauBased
{
    public DoubleModuleAdauRackAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[2])
    {
        SupportLinking = true;
    }
}
