/*
 * L-series model with version 2004, named LD2004 through the D prefix. Its constructor is
 * internal.
 */
#region #description

#endregion

#region #using Directives

#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public class LD2004Model : BaseLDModel
    {
        #region Internal Constructors

        internal LD2004Model()
            : base("2004")
        { }

        #endregion
    }
}
