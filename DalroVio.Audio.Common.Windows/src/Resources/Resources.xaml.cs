/*
 * Loads the XAML dictionary once into a static cache, then builds a four-brush array from that
 * cache. The cache field is declared first in this file, so it is initialized before the array
 * reads it.
 */
using DalroVio.Windows.Extensions;
using System.Windows;

namespace DalroVio.Audio.Common.Windows.Resources
{
    public partial class Resources : ResourceDictionary
    {
        private static readonly System.Collections.Generic.Dictionary<string, object> m_cachedResources = new Resources().ToDictionary(true);
        public static System.Windows.Media.Brush[] ARRAY_LockingBrushes
        {
            get;
            private set;
        } = new System.Windows.Media.Brush[4]
        {
            (System.Windows.Media.Brush)BRUSH_UnlockedLock,
            (System.Windows.Media.Brush)BRUSH_ReadOnlyLock,
            (System.Windows.Media.Brush)BRUSH_LockedLock,
            (System.Windows.Media.Brush)BRUSH_ConstrainedLock
        };

        /// <summary>
        /// The constructor is private, so within this class only the static initializer creates an
        /// instance.
        /// </summary>
        private Resources()
        {
            InitializeComponent();
        }
    }
}
