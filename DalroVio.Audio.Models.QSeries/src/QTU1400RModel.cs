/*
 * Remote-capable QTU model for the 1400 variant; the base appends "R", giving "1400R".
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class QTU1400RModel : BaseQTURModel
    {
        private const string Q_SUBVERSION = "1400";

        public QTU1400RModel()
            : base(Q_SUBVERSION)
        {
        }
    }
}
