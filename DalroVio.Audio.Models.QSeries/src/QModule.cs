/*
 * DModule that holds QChannel instances; only this assembly can create one, and Channels returns
 * them under their Q type.
 */
using DalroVio.Audio.Models.DSeries;

namespace DalroVio.Audio.Models.QSeries
{
    public class QModule : DModule
    {
        internal QModule(QChannel[] channels)
            : base(channels)
        {
        }

        public new QChannel[] Channels
        {
            get { return (QChannel[])base.Channels; }
        }
    }
}
