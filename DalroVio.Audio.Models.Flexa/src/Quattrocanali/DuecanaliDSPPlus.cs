/*
 * Abstract base for Duecanali DSP+ models that declares the AES67 support interfaces and builds
 * display names from m_nameSuffix.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class DuecanaliDspPlus : DuecanaliBase, ISupportAes67Source, ISupportAesWebApp, ISupportAES67Settings
    {
        #region constructors

        /// <summary>
        /// Marks every subclass's version with "_P" before passing it on.
        /// </summary>
        protected DuecanaliDspPlus(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix, version + "_P", nameSuffix)
        {
        }
        #endregion

        #region public overridden properties
        /// <summary>
        /// Not an override; fixed at 4 for every subclass.
        /// </summary>
        public int NumberOfAes67Sources
        {
            get { return 4; }
        }

        public override string Name
        {
            get { return "Duecanali " + m_nameSuffix + " DSP+"; }
        }

        public override string ShortName
        {
            get { return "2CH-" + m_nameSuffix + "DSP+"; }
        }

        public override string Description
        {
            get { return "A Quattrocanali DSP+ device"; }
        }
        #endregion
    }
}
