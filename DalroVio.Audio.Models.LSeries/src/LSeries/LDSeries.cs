/*
 * Defines the two-channel L series models. Each concrete class passes its number to BaseLDModel,
 * which puts D in front of it before BaseLModel adds L, so LD2004Model ends up with Name and
 * UniqueId "LD2004". All other model data comes from BaseLModel.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLDModel : BaseLModel
    {
        #region Constructors

        internal BaseLDModel(string version) : base($"D{version}")
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only the description differs from BaseLModel for every D model; every D model shares
        /// this text.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The compact 2-channels version of the DIGAM family where PowerFactor Correction is not required";
            }
        }

        #endregion
    }
    public class LD1404Model : BaseLDModel
    {
        #region Constructors

        internal LD1404Model() : base("1404")
        {
        }

        #endregion
    }
    public class LD2004Model : BaseLDModel
    {
        #region Constructors

        internal LD2004Model() : base("2004")
        {
        }

        #endregion
    }
    public class LD3004Model : BaseLDModel
    {
        #region Constructors

        internal LD3004Model() : base("3004")
        {
        }

        #endregion
    }
}
