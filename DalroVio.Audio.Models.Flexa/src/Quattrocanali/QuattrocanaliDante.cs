/*
 * Abstract Quattrocanali model that adds Dante source and settings support, reporting a default of
 * four Dante sources and passing its constructor arguments unchanged to QuattrocanaliBase.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class QuattrocanaliDante : QuattrocanaliBase, ISupportDanteSource, ISupportDanteSettings
    {
        #region Public Properties
        /// <summary>
        /// Derived models can override this virtual default of four.
        /// </summary>
        public virtual int NumberOfDanteSources { get { return 4; } }
        #endregion
        #region Constructor
        protected QuattrocanaliDante(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix, version, nameSuffix)
        {
        }
        #endregion
    }
}
