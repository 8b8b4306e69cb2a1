/*
 * L-series model with version 3004, named LD3004 through the D prefix. Its constructor is
 * internal.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class LD3004Model : BaseLDModel
    {
        #region Internal Constructors

        internal LD3004Model()
            : base("3004")
        { }

        #endregion
    }
}
