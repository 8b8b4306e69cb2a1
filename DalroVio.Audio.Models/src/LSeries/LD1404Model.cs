/*
 * L-series model with version 1404, named LD1404 through the D prefix. Its constructor is
 * internal.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class LD1404Model : BaseLDModel
    {
        #region Internal Constructors

        internal LD1404Model()
            : base("1404")
        { }

        #endregion
    }
}
