/*
 * Entity that BaseLModel.CreateEntity builds for L models that are not LQ models; it passes its
 * model and optional id to NotRemoteableEntity and adds nothing.
 */
#region #description

#endregion

#region #using Directives
using DalroVio.Entities;
using System;
#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class NotRemoteableLAmplifier : NotRemoteableEntity
    {
        public NotRemoteableLAmplifier(IEntityModel model, Guid? id):base(model, id)
        {
        }
    }
}
