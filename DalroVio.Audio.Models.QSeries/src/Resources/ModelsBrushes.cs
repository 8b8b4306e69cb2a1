/*
 * Loads the brush resources once, in the static constructor, into a dictionary keyed by resource
 * name. Each property reads the entry named after itself, so a missing key throws
 * KeyNotFoundException on first access.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.QSeries.Resources
{
    public partial class ModelsBrushes
    {
        #region Fields

        private static readonly Dictionary<string, object> m_cachedResources;
        #endregion

        #region Public properties

        #region Images
        public static object BRUSH_QSeries => m_cachedResources[nameof(BRUSH_QSeries)];

        public static object BRUSH_QTUSeries => m_cachedResources[nameof(BRUSH_QTUSeries)];
        #endregion
        #endregion

        #region Constructors and destructors

        static ModelsBrushes()
        {
            // A single private instance is created only to fill the cache.
            m_cachedResources = new ModelsBrushes().ToDictionary(true);
        }

        private ModelsBrushes()
        {
            InitializeComponent();
        }
        #endregion
    }
}
