/*
 * Adds the Dante-related capability values to the X Series base. It appends " Dante" to Name and
 * "D" to ShortName, so a channel number of 4 yields "X4 Dante" and "X4D".
 */
using System.Collections.Generic;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    /// <summary>
    /// A Garsalin device class based on X Series and Dante.
    /// </summary>
    public abstract class XSeriesDanteModel : XSeriesBaseModel, ISupportDanteBackupSource,
        ISupportDanteSource,
        ISupportDanteRoute,
        ISupportDanteSettings
    {
        #region Public
        #region Properties
        public int NumberOfDanteBackupSources => 8;

        /// <summary>
        /// Virtual, unlike the other counts here, so a derived model may change the output count of
        /// 8.
        /// </summary>
        public virtual int NumberOfDanteOuts => 8;

        public virtual bool SupportsAes67Enable => true;

        public int NumberOfDanteSources => 8;

        public int TransmitFlows => 16;

        public int ReceiveFlows => 16;
        #endregion

        #region Fields
        public override string Name => base.Name + " Dante";

        public override string ShortName => base.ShortName + "D";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XSeriesDanteModel" /> class.
        /// </summary>
        internal XSeriesDanteModel(string version) : base(version) { }
        #endregion

        #region Methods
        /// <summary>
        /// An iterator that produces values lazily in ascending order, from 250 through 5000. Every
        /// new enumeration starts again from 250.
        /// </summary>
        public IEnumerable<int> GetDanteLatencies()
        {
            yield return 250;
            yield return 500; 
            yield return 1000;
            yield return 2000;  
            yield return 5000;  
        }
        #endregion
        #endregion
    }
}
