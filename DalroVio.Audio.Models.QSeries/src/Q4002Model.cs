/*
 * Q model for the 4002 variant, passing "4002" to BaseQModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q4002Model : BaseQModel
    {
        private const string Q_SUBVERSION = "4002";

        public Q4002Model()
            : base(Q_SUBVERSION)
        {
        }
    }
}
