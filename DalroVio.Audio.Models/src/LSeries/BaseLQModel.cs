/*
 * Base for the four-channel L models. It prefixes the version with Q, so version 2804 becomes the
 * name LQ2804, and it overrides the description.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLQModel : BaseLModel
    {
        public override string Description
        {
            get
            {
                return "The compact 4-channels version of the DIGAM family where PowerFactor Correction is not required";
            }
        }
        #region Internal Constructors

        internal BaseLQModel(string version)
            : base("Q" + version)
        { }

        #endregion
    }
}
