/*
 * Amplifier entity for M-Drive models, set up like MDrive, with one config slot and linking
 * enabled.
 */
using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.MDrive;

public class MDriveAmplifier : AdauBased
{
    public MDriveAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
