/*
 * Entity returned by BaseDModel.CreateEntity; it passes the model and optional id straight to its
 * base.
 */
using System;
using DalroVio.Entities;


namespace DalroVio.Audio.Models.DSeries {
    public class NotRemoteableDAmplifier : NotRemoteableEntity {
        public NotRemoteableDAmplifier(IEntityModel model, Guid? id)
            : base(model, id) {}
    }
}
