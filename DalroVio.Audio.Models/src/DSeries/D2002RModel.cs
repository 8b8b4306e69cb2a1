/*
 * Remoteable D model; BaseDRModel appends R to version 2002, giving name and id D2002R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D2002RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "2002";
        #endregion


        #region Constructors*
        public D2002RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
