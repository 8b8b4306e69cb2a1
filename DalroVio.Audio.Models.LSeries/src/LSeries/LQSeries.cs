/*
 * Defines the four-channel L series models. BaseLQModel puts Q in front of the number and
 * BaseLModel adds L, so LQ2804Model is named "LQ2804". BaseLModel.CreateEntity recognises these
 * subclasses and builds the LQ amplifier entity for them.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLQModel : BaseLModel
    {
        #region Constructors

        internal BaseLQModel(string version) : base($"Q{version}")
        {
        }

        #endregion

        #region Properties

        public override string Description
        {
            get
            {
                return "The compact 4-channels version of the DIGAM family where PowerFactor Correction is not required";
            }
        }

        #endregion
    }
    public class LQ2804Model : BaseLQModel
    {
        #region Constructors

        internal LQ2804Model() : base("2804")
        {
        }

        #endregion
    }
}
