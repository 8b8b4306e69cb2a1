/*
 * Remote-capable Q model for the 4004 variant, passing "4004" to BaseQRModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q4004RModel : BaseQRModel
    {
        private const string Q_SUBVERSION = "4004";

        public Q4004RModel()
            : base(Q_SUBVERSION)
        {
        }
    }
}
