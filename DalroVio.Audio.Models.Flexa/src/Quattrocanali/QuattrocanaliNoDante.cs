/*
 * Abstract layer for NoDante Quattrocanali models. It replaces the "DSP+D" and "D" name endings
 * with "DSP", changes the description, and appends "_ND" to the version before QuattrocanaliBase
 * sees it.
 */
namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public abstract class QuattrocanaliNoDante : QuattrocanaliBase
    {
        public override string Name
        {
            get { return "Quattrocanali " + m_nameSuffix + " DSP"; }
        }

        public override string ShortName
        {
            get { return "4CH-" + m_nameSuffix + "DSP"; }
        }

        public override string Description
        {
            get { return "A Quattrocanali DSP device"; }
        }

        protected QuattrocanaliNoDante(string versionPrefix, string version, string nameSuffix)
            : base(versionPrefix,
                    version + "_ND",
                    nameSuffix)
        {
        }
    }
}
