/*
 * Base for Dante-equipped models. It fixes four Dante outputs and four sources, appends " AD" to
 * the name and "AD" without a space to the short name, and passes the version as both base
 * constructor arguments.
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Entities;

    public abstract class MezzoDanteModel : MezzoBasedModel, ISupportDanteSource, ISupportDanteRoute, ISupportDanteSettings, IHideDanteConfigSection
    {
        public int NumberOfDanteOuts => 4;

        public override string Name => base.Name + " AD";

        public override string ShortName { get => base.ShortName + "AD"; }

        protected MezzoDanteModel(string version) : base(version, version) { }

        public int NumberOfDanteSources => 4;
    }
}
