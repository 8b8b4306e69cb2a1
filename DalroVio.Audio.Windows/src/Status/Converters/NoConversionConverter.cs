/*
 * Returns every entry's status unchanged, giving the status converters an identity case; one
 * shared instance is created on the first access to Istance.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;


namespace DalroVio.Audio.Windows.Status.Converters
{

    public class NoConversionConverter : BaseComponentContainerStatusConverter
    {

        private static NoConversionConverter m_istance;

        public static NoConversionConverter Istance
        {
            get { return m_istance ?? (m_istance = new NoConversionConverter()); }
        }

        private NoConversionConverter() { }

        public override BaseStatus Convert(AudioSystemStatusEntity entry)
        {
            // The same status object is returned, not a copy.
            return entry.Status;
        }
    }
}
