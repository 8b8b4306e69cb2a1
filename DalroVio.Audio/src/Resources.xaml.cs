/*
 * Exposes entries of the Resources XAML dictionary as static properties that read from a cache
 * built once. The static constructor creates a private instance, whose constructor loads the XAML
 * through InitializeComponent. It then copies the instance into a dictionary with its values
 * frozen. Each getter looks up one fixed key, so a key missing from the XAML throws
 * KeyNotFoundException only when that property is read.
 */
using DalroVio.Audio;
using System.Collections.Generic;

namespace DalroVio.Audio
{
    public partial class Resources
    {
        private static readonly Dictionary<string, object> m_cachedResources;
        public static object ARRAY_LinkStateBrushes { get => m_cachedResources["ARRAY_LinkStateBrushes"]; }
        public static object SoftOrange { get => m_cachedResources["SoftOrange"]; }
        public static object BlinkBrush { get => m_cachedResources["BlinkBrush"]; }
        public static object NotAuthenticatedBrush { get => m_cachedResources["NotAuthenticatedBrush"]; }
        public static object ErrorBrush { get => m_cachedResources["ErrorBrush"]; }
        public static object BRUSH_GroupAssign { get => m_cachedResources["BRUSH_GroupAssign"]; }
        public static object BusyBrush { get => m_cachedResources["BusyBrush"]; }
        public static object BRUSH_GainReduction { get => m_cachedResources["BRUSH_GainReduction"]; }
        public static object BRUSH_GainReductionMeter { get => m_cachedResources["BRUSH_GainReductionMeter"]; }
        public static object BRUSH_BackgroundVOut { get => m_cachedResources["BRUSH_BackgroundVOut"]; }
        public static object BRUSH_GainReductionReversed { get => m_cachedResources["BRUSH_GainReductionReversed"]; }

        /// <summary>
        /// Runs once, before the first property read. If loading fails, every later access to the
        /// type throws TypeInitializationException.
        /// </summary>
        static Resources()
        {
            m_cachedResources = (new Resources()).ToDictionary();
        }
        /// <summary>
        /// Private, so the only instance is the one the static constructor builds.
        /// </summary>
        private Resources() => InitializeComponent();
    }
}
