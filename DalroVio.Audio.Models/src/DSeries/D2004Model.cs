/*
 * Non-remoteable D model whose version 2004 gives the name and unique id D2004.
 */
using DalroVio.Entities;


namespace DalroVio.Audio.Models.DSeries {
    public class D2004Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "2004";
        #endregion


        #region Constructors*
        public D2004Model()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
