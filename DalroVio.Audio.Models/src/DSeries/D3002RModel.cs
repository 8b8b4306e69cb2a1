/*
 * Remoteable D model; BaseDRModel appends R to version 3002, giving name and id D3002R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D3002RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "3002";
        #endregion


        #region Constructors*
        public D3002RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
