/*
 * Abstract model base that adds "TU" in front of the given version before passing it to BaseQModel
 * and overrides Description with fixed text; for example, "X" becomes "TUX".
 */
namespace DalroVio.Audio.Models.QSeries
{
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Common.Commands;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Extensions;
    using DalroVio.Generic;
    using DalroVio.Globalization;

    public abstract class BaseQTUModel : BaseQModel
    {
        public override string Description
        {
            get { return "The highest efficiency solution for professional medium/large PA applications"; }
        }

        protected BaseQTUModel(string version)
            : base("TU" + version)
        {
        }
    }
}
