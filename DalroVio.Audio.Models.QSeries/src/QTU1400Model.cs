/*
 * Non-remote QTU model for the 1400 variant; it overrides CreateEntity so that each entity it
 * creates is a NotRemoteableQTUAmplifier.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.QSeries
{
    public class QTU1400Model : BaseQTUModel
    {
        private const string Q_SUBVERSION = "1400";

        public QTU1400Model()
            : base(Q_SUBVERSION)
        {
        }

        public override IEntity CreateEntity(Guid? id)
        {
            return new NotRemoteableQTUAmplifier(this, id);
        }
    }
}
