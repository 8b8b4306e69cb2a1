/*
 * Exposes one shared default bounding rectangle for magnitude bounds.
 */
using System.Windows;

namespace DalroVio.Audio.Models.Windows
{
    public static class BoundingDefaults
    {
        /// <summary>
        /// X spans 10 to 25000 (10 + 24990) and Y spans -24 to 24 (-24 + 48).
        /// </summary>
        public static Rect DefaultMagnitudeBounding { get; } = new Rect(10, -24, 24990, 48);
    }
}
