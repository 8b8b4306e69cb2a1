/*
 * M-Drive speaker entity, created with a one-element config array, with linking enabled once the
 * base constructor has run.
 */
using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.MDrive;

public class MDrive : AdauBased, IActiveSpeaker, IEntity
{
    public MDrive(AdauBasedModel model, Guid? id)
        : base(model, id, new AdauBasedConfig[1])
    {
        SupportLinking = true;
    }
}
