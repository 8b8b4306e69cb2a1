/*
 * Remoteable D model; BaseDRModel appends R to version 1604, giving name and id D1604R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D1604RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "1604";
        #endregion


        #region Constructors*
        public D1604RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
