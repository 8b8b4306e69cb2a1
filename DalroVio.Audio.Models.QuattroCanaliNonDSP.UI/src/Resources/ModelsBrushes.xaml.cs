using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Resources
{
    /// <summary>
    /// Interaction logic for ModelsBrushes.xaml
    /// </summary>
    public partial class ModelsBrushes : ResourceDictionary
    {
        #region Resources

        /// <summary>
        /// Gets the BRUSH_QuattroCanaliNonDSP4804 resource.
        /// </summary>
        public static object BRUSH_QuattroCanaliNonDSP4804
        {
            // Throws KeyNotFoundException if ModelsBrushes.xaml no longer defines this key, so
            // keep property names and keys in step.
            get { return m_cachedResources["BRUSH_QuattroCanaliNonDSP4804"]; }
        }

        /// <summary>
        /// Gets the BRUSH_QuattroCanaliNonDSP2404 resource.
        /// </summary>
        public static object BRUSH_QuattroCanaliNonDSP2404
        {
            get { return m_cachedResources["BRUSH_QuattroCanaliNonDSP2404"]; }
        }

        /// <summary>
        /// Gets the BRUSH_QuattroCanaliNonDSP1204 resource.
        /// </summary>
        public static object BRUSH_QuattroCanaliNonDSP1204
        {
            get { return m_cachedResources["BRUSH_QuattroCanaliNonDSP1204"]; }
        }

        /// <summary>
        /// Gets the BRUSH_DuecanaliNonDSP0804 resource.
        /// </summary>
        public static object BRUSH_DuecanaliNonDSP0804
        {
            get { return m_cachedResources["BRUSH_DuecanaliNonDSP0804"]; }
        }

        /// <summary>
        /// Gets the BRUSH_DuecanaliNonDSP1604 resource.
        /// </summary>
        public static object BRUSH_DuecanaliNonDSP1604
        {
            get { return m_cachedResources["BRUSH_DuecanaliNonDSP1604"]; }
        }
        #endregion

        #region Constructors

        static ModelsBrushes()
        {
            // One instance is loaded once per process and flattened into a dictionary. Each
            // property read is then a lookup rather than a fresh XAML load.
            m_cachedResources = (new ModelsBrushes()).ToDictionary(true);
        }

        /// <summary>
        /// The cached resources
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelsBrushes"/> class.
        /// </summary>
        private ModelsBrushes()
        {
            // Private so that the only instance built is the one the static constructor creates.
            InitializeComponent();
        }

        #endregion
    }
}
