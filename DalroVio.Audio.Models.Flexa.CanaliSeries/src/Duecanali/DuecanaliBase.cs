/*
 * Adapts the four-channel base model into a two-channel device with two GPIs, and builds its names
 * and description from the name suffix.
 */
using DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public abstract class DuecanaliBase : QuattrocanaliBase
    {
        public override int NumberOfInputChannels => 2;

        public override int NumberOfOutputChannels => 2;

        public override int NumberOfGpi => 2;

        public override string Name => "Duecanali " + m_nameSuffix + " DSP+D";
        public override string Category => "Duecanali Series";
        public override string Description => "An Duecanali DSP+D device";
        /// <summary>
        /// With suffix "12", Name reads "Duecanali 12 DSP+D" and ShortName reads "2CH-12D".
        /// </summary>
        public override string ShortName => "2CH-" + m_nameSuffix + "D";

        protected DuecanaliBase(string versionPrefix, string version, string nameSuffix) :
            base(versionPrefix, version, nameSuffix)
        {
        }
    }
}
