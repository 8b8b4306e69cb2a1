/*
 * Uses the same caching pattern for plot resources. One private instance loads the XAML, and its
 * entries are copied into a static dictionary on first use of the class. Each property returns the
 * entry whose key equals the property's own name, so a property and its XAML key must be renamed
 * together.
 */
using DalroVio.Windows.Extensions;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Audio.Controls.Resources
{
    public partial class PlotResources
    {
        //**********************************************************************
        // Private Fields
        //**********************************************************************
        #region [.private fields.]
        private static readonly Dictionary<string, object> m_cachedResources;
        #endregion
        //**********************************************************************
        // Public Properties
        //**********************************************************************
        #region [.public fields.]
        public static object STORYBOARD_DragStarted => m_cachedResources[nameof(STORYBOARD_DragStarted)];
        public static object STORYBOARD_DragCompleted => m_cachedResources[nameof(STORYBOARD_DragCompleted)];
        public static object STYLE_CirclePlotThumb => m_cachedResources[nameof(STYLE_CirclePlotThumb)];
        public static object STYLE_ArrowPlotThumb => m_cachedResources[nameof(STYLE_ArrowPlotThumb)];
        public static object STYLE_ParametricFilterPlotController => m_cachedResources[nameof(STYLE_ParametricFilterPlotController)];
        public static object STYLE_CrossoverFilterPlotController => m_cachedResources[nameof(STYLE_CrossoverFilterPlotController)];
        public static object STYLE_DualRaisedCosineShelfFilterPlotController => m_cachedResources[nameof(STYLE_DualRaisedCosineShelfFilterPlotController)];
        #endregion

        //**********************************************************************
        // Construction
        //**********************************************************************
        static PlotResources()
        {
            // The static constructor parses the markup only once, however many properties are
            // read; an exception thrown here surfaces as TypeInitializationException on this and
            // every later access to the class.
            m_cachedResources = new PlotResources().ToDictionary();
        }
        /// <summary>
        /// Private, so the only instance is the one the static constructor creates.
        /// </summary>
        private PlotResources()
        {
            InitializeComponent();
        }
    }
}
