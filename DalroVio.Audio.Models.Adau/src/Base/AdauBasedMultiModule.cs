/*
 * Passes a model, an optional id and the supported architectures straight to the base constructor
 * and adds no behaviour of its own.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Models.Adau.Base
{
    public class AdauBasedMultiModule : AdauBased
    {
        public AdauBasedMultiModule(AdauBasedModel model, System.Guid? id, IEnumerable<AdauBasedConfig> architectures)
            : base(model, id, architectures) { }
    } 
}
