/*
 * Q model for the 4004 variant, passing "4004" to BaseQModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q4004Model : BaseQModel
    {
        private const string Q_SUBVERSION = "4004";

        public Q4004Model()
            : base(Q_SUBVERSION)
        {
        }
    }
}
