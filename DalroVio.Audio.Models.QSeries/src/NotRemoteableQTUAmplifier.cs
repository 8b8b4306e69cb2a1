/*
 * QTU amplifier entity without remote features, created by QTU1400Model; its model and id go
 * unchanged to NotRemoteableEntity.
 */
using System;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.QSeries
{
    public class NotRemoteableQTUAmplifier : NotRemoteableEntity
    {
        #region Ctor

        public NotRemoteableQTUAmplifier(IEntityModel model, Guid? id)
            : base(model, id)
        {
        }

        #endregion
    }
}
