/*
 * Extends the X-series base for Dante models. It suffixes the names and fixes the Dante output,
 * source and backup source counts at eight each.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    public abstract class XSeriesDanteModel : XSeriesBaseModel, ISupportDanteBackupSource, ISupportDanteSource, ISupportDanteRoute, ISupportDanteSettings
    {
        /// <summary>
        /// The output count is virtual, while the two source counts below are fixed.
        /// </summary>
        public virtual int NumberOfDanteOuts { get { return 8; } }

        /// <summary>
        /// For a 4-channel model this gives Name "X4 Dante" and ShortName "X4D".
        /// </summary>
        public override string Name { get{ return base.Name + " Dante"; }}
        public override string ShortName { get { return base.ShortName + "D"; } }

        /// <summary>
        /// The constructor is internal, so concrete Dante models must come from this assembly.
        /// </summary>
        internal XSeriesDanteModel(string version)
            : base(version)
        {
        }

        #region ISupportDanteSource Members

        public int NumberOfDanteSources
        {
            get
            {
                return 8;
            }
        }

        #endregion

        #region ISupportDanteBackupSource Members

        public int NumberOfDanteBackupSources
        {
            get
            {
                return 8;
            }
        }

        #endregion
    }
}
