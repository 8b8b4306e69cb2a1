/*
 * Names any Duecanali model built without Dante, building Name and ShortName around m_nameSuffix
 * and tagging the version passed to DuecanaliBase with _ND.
 */
namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class DuecanaliNoDante :
        DuecanaliBase
    {
        public override string Name => "Duecanali " + m_nameSuffix + " DSP";

        public override string ShortName => "2CH-" + m_nameSuffix + "DSP";

        public override string Description => "A Quattrocanali DSP device";

        protected DuecanaliNoDante(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix, $"{version}_ND", nameSuffix)
        {
        }
    }
}
