using DalroVio.Entities;

namespace DalroVio.Audio.Models.GraphicComponents.Models
{
    /// <summary>
    /// Is the graphic component model family.
    /// </summary>
    public class GraphicComponentModelFamily : DeviceFamily
    {
        #region Private members

        private static GraphicComponentModelFamily m_istance;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current instance of <see cref="GraphicComponentModelFamily"/>
        /// </summary>
        public static GraphicComponentModelFamily Istance
        {
            // Lazy creation is not thread-safe; concurrent first access could create two
            // instances, though only one is kept.
            get { return m_istance ?? (m_istance = new GraphicComponentModelFamily()); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new instance of <see cref="GraphicComponentModelFamily"/>
        /// </summary>
        public GraphicComponentModelFamily()
            : base("{DDE6F175-1F58-4C11-9725-C45E51F35E41}", null)
        {
            Description = "Graphic components";
        }

        #endregion
    }
}
