/*
 * Fixes the Dante capability figures shared by the Duecanali Dante models: four sources, no
 * transmit flows, two receive flows and AES67 enable reported as supported by default.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public abstract class DuecanaliDante : DuecanaliBase, ISupportDanteSource, ISupportDanteSettings
    {
        #region Public properties

        /// <summary>
        /// Unlike the other figures, this one is virtual, so a derived model may report false.
        /// </summary>
        public virtual bool SupportsAes67Enable => true;

        public int NumberOfDanteSources => 4;

        public int TransmitFlows => 0;

        public int ReceiveFlows => 2;

        #endregion

        #region Constructors

        protected DuecanaliDante(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version, nameSuffix)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// As an iterator, it yields 1000, 2000 and 5000 in that order and starts over on each
        /// enumeration.
        /// </summary>
        public IEnumerable<int> GetDanteLatencies()
        {
            yield return 1000;
            yield return 2000;
            yield return 5000;
        }

        #endregion
    }
}
