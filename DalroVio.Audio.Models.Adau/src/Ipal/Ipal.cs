using System;

using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Defines the Ipal active speaker entity
/// </summary>
public class Ipal : AdauBased
#pragma warning disable CS0618 // Type or member is obsolete
    , IActiveSpeaker
#pragma warning restore CS0618 // Type or member is obsolete
{
    #region CTOR
    /// <summary>
    /// Instantiates an entity from the associated model
    /// </summary>
    /// <param name="model">the model from whom it was instantiated</param>
    /// <param name="id">the optional id (will be generated otherwise) of this entity</param>
    public Ipal(AdauBasedModel model, Guid? id)
        : base(model, id, new[] { AdauBasedConfig.IpalSeries })
    {
        //Linking
        this.SupportLinking = true;
    }
    #endregion

}
