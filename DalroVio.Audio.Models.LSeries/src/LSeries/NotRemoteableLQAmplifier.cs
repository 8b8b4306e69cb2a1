/*
 * Entity that BaseLModel.CreateEntity builds for any BaseLQModel subclass; it passes the model and
 * optional id to NotRemoteableEntity and adds nothing else.
 */
#region #description

#endregion

#region #using Directives

using System;
using DalroVio.Entities;

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class NotRemoteableLQAmplifier : NotRemoteableEntity
    {
        public NotRemoteableLQAmplifier(IEntityModel model, Guid? id) : base(model, id)
        {
        }
    }
}
