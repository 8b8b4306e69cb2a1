/*
 * Base for the two-channel L models. It prefixes the version with D, so version 1404 becomes the
 * name LD1404, and it overrides the description.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLDModel : BaseLModel
    {

        public override string Description
        {
            get
            {
                return "The compact 2-channels version of the DIGAM family where PowerFactor Correction is not required";
            }
        }
        #region Internal Constructors

        internal BaseLDModel(string version)
            : base("D" + version)
        { }

        #endregion
    }
}
