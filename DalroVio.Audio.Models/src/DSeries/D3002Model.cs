/*
 * Non-remoteable D model whose version 3002 gives the name and unique id D3002.
 */
using DalroVio.Entities;


namespace DalroVio.Audio.Models.DSeries {
    public class D3002Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "3002";
        #endregion


        #region Constructors*
        public D3002Model()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
