/*
 * Base for models without Dante. It appends " A" or "A" to the names and passes the version with
 * "_ND" plus the bare version to MezzoBasedModel, so "602" gives "602_ND" and "602".
 */
namespace DalroVio.Audio.Models.Flexa.Mezzo.Models
{
    using DalroVio.Audio.Models.Flexa.Interfaces;

    public abstract class MezzoNoDanteModel : MezzoBasedModel
    {
        public override string Name => base.Name + " A";

        public override string ShortName { get => base.ShortName + "A"; }

        protected MezzoNoDanteModel(string version) : base(string.Concat(version, "_ND"), version) { }
    }
}
