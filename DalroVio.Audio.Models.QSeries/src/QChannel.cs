/*
 * Q channel usable only inside a QModule: initialization runs the base steps, then throws
 * InvalidOperationException for any other module.
 */
using System;
using DalroVio.Audio.Models.DSeries;

namespace DalroVio.Audio.Models.QSeries
{
    public class QChannel : DChannel
    {
        internal QChannel()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            if (!(Module is QModule))
            {
                throw new InvalidOperationException("QChannel component container can be only used inside a QModule component container");
            }
        }
    }
}
