/*
 * Device family grouping the source models under a fixed identifier string and the description
 * "Source", with a shared instance.
 */
using DalroVio.Entities;
namespace DalroVio.Audio.Models.SourceEntity.Models
{

    public class SourceModelFamily : DeviceFamily
    {
        #region Private fields

        private static SourceModelFamily m_istance;

        #endregion

        #region Public properties

        /// <summary>
        /// Built on first access and reused by later calls.
        /// </summary>
        public static SourceModelFamily Istance => m_istance ?? (m_istance = new SourceModelFamily());

        #endregion

        public SourceModelFamily() : base("{5A472AE1-DB1B-4562-AE36-BF033362FD48}", null)
        {
            Description = "Source";
        }
    }

}
