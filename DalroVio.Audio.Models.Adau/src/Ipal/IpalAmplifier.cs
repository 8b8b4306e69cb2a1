using System;

using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Models.Adau.Base;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Defines the Ipal full entity
/// </summary>
public class IpalAmplifier : AdauBased
{
    #region CTOR
    /// <summary>
    /// Instantiates an entity from the associated model
    /// </summary>
    /// <param name="model">the model from whom it was instantiated</param>
    /// <param name="id">the optional id (will be generated otherwise) of this entity</param>
    public IpalAmplifier(AdauBasedModel model, Guid? id)
        : base(model, id, new[] { AdauBasedConfig.IpalSeries })
    {
        //Linking
        this.SupportLinking = true;
    }
    #endregion

}
