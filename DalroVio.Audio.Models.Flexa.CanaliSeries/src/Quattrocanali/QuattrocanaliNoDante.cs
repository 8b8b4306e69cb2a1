/*
 * Middle layer for Quattrocanali models without Dante. It appends "_ND" to the version before
 * passing it on, and it swaps Name, ShortName and Description to a DSP form; for example, the
 * suffix "8804" gives "Quattrocanali 8804 DSP" and "4CH-8804DSP".
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.SpeakerPreset;
using OperationTimeoutException = DalroVio.Exceptions.OperationTimeoutException;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    public abstract class QuattrocanaliNoDante : QuattrocanaliBase
    {
        public override string Name => "Quattrocanali " + m_nameSuffix + " DSP";
        public override string ShortName => "4CH-"+ m_nameSuffix+ "DSP";
        public override string Description => "A Quattrocanali DSP device";

        /// <summary>
        /// Concrete models reach QuattrocanaliBase through this constructor, so initChangeableRange
        /// still runs during their construction.
        /// </summary>
        protected QuattrocanaliNoDante(string versionPrefix, string version, string nameSuffix) : base(versionPrefix, version + "_ND", nameSuffix)
        {
        }
    }
}
