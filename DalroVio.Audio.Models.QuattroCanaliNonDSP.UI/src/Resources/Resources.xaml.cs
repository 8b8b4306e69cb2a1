using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Resources
{
    /// <summary>
    /// Interaction logic for Resources.xaml
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        #region Resources

        /// <summary>
        /// Gets the ARRAY_QuattroCanaliNonDSPTemperatureThresholds.
        /// </summary>
        public static object ARRAY_QuattroCanaliNonDSPTemperatureThresholds
        {
            // A key missing from Resources.xaml throws KeyNotFoundException on first read of this
            // property.
            get { return m_cachedResources["ARRAY_QuattroCanaliNonDSPTemperatureThresholds"]; }
        }

        public static object ARRAY_QuattroCanaliNonDSPGlobalFaultThresholds
        {
            get { return m_cachedResources["ARRAY_QuattroCanaliNonDSPGlobalFaultThresholds"]; }
        }

        /// <summary>
        /// Gets the ARRAY_QuattroCanaliNonDSPMainsStatusThresholds.
        /// </summary>
        public static object ARRAY_QuattroCanaliNonDSPMainsStatusThresholds
        {
            get { return m_cachedResources["ARRAY_QuattroCanaliNonDSPMainsStatusThresholds"]; }
        }

        #endregion

        #region Constructors

        static Resources()
        {
            // Runs before the first property read. A XAML load error here surfaces as
            // TypeInitializationException on that read and every later one.
            m_cachedResources = (new Resources()).ToDictionary(true);
        }

        /// <summary>
        /// The cached resources
        /// </summary>
        private static readonly Dictionary<string, object> m_cachedResources;

        /// <summary>
        /// Initializes a new instance of the <see cref="Resources"/> class.
        /// </summary>
        private Resources()
        {
            InitializeComponent();
        }

        #endregion
    }
}
