/*
 * Q amplifier entity without remote features; it passes its model and optional id unchanged to
 * NotRemoteableEntity.
 */
using System;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.QSeries
{
    public class NotRemoteableQAmplifier : NotRemoteableEntity
    {
        #region Ctor

        public NotRemoteableQAmplifier(IEntityModel model, Guid? id)
            : base(model, id)
        {
        }

        #endregion
    }
}
