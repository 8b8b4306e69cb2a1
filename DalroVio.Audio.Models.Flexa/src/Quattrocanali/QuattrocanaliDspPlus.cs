/*
 * Abstract base for the DSP+ family. It implements the AES67 source, AES web app and AES67
 * settings interfaces, fixes the number of AES67 sources at four, and builds Name and ShortName
 * from the base class's m_nameSuffix. Subclasses pass their version through the constructor, which
 * tags it before handing it on to QuattrocanaliBase.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
#pragma warning disable IDE1006 // Stili di denominazione

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    /// <summary>
    /// The constructor appends "_P" to the version, so the 8804 model's "8804-Q8804" reaches
    /// QuattrocanaliBase as "8804-Q8804_P".
    /// </summary>
    public abstract class QuattrocanaliDspPlus : QuattrocanaliBase,
                                      ISupportAes67Source,
                                      ISupportAesWebApp,
                                      ISupportAES67Settings
    {
        /// <inheritdoc/>
        public int NumberOfAes67Sources { get => 4; }

        /// <inheritdoc/>
        public override string Name => $"Quattrocanali {m_nameSuffix} DSP+";

        /// <inheritdoc/>
        public override string ShortName => $"4CH-{m_nameSuffix}DSP+";

        /// <inheritdoc/>
        public override string Description => "A Quattrocanali DSP+ device";


        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        protected QuattrocanaliDspPlus(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version + "_P", nameSuffix) { }
        #endregion Constructors 
    }
}
