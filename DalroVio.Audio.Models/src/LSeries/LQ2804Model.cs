/*
 * L-series model with version 2804, named LQ2804 through the Q prefix, so it creates LQ amplifier
 * entities. Its constructor is internal.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class LQ2804Model : BaseLQModel
    {
        #region Internal Constructors

        internal LQ2804Model()
            : base("2804")
        { }

        #endregion
    }
}
