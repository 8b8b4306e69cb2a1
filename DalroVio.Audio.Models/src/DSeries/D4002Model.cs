/*
 * Non-remoteable D model whose version 4002 gives the name and unique id D4002.
 */
using DalroVio.Entities;


namespace DalroVio.Audio.Models.DSeries {
    public class D4002Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "4002";
        #endregion


        #region Constructors*
        public D4002Model()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
