
/*
 * A variant of the two-channel device whose names and description drop the DSP+D wording.
 */
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public abstract class DuecanaliNoDante : DuecanaliBase
    {
        public override string Name => "Duecanali " + m_nameSuffix + " DSP";

        public override string ShortName => "2CH-" + m_nameSuffix + "DSP";

        public override string Description => "A Duecanali DSP device";

        /// <summary>
        /// A version of "1.0" reaches the base as "1.0_ND"; the other arguments pass unchanged.
        /// </summary>
        protected DuecanaliNoDante(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix, version + "_ND", nameSuffix)
        {
        }
    }
}
