using System;
using System.Windows.Media;
using DalroVio.Graphics.Media;
using Color = System.Windows.Media.Color;

namespace DalroVio.Windows.Extensions
{
    public static class RandomExtensions
    {
        /// <summary>
        /// Returns a random color.        
        /// </summary>
        /// <param name="random"> The current <see cref="Random"/> instance. </param>
        /// <returns> A random <see cref="Color"/>. </returns>
        public static Color NextColor(this Random random)
        {
            // The overload with no alpha always returns a fully opaque color.
            return NextColor(random, 255);
        }

        /// <summary>
        /// Returns a random color giving the color a specific alpha.        
        /// </summary>
        /// <returns> A random <see cref="Color"/>. </returns>
        public static Color NextColor(this Random random, byte alpha)
        {
            //hsv algorithm is giving better results here versus rgb
            HsvaColor color = new HsvaColor(random.NextDouble() * 360, random.NextDouble() * 0.8 + 0.2, random.NextDouble() * 0.5 + 0.4, alpha / 255.0);
            // Saturation is kept in 0.2..1.0 and value in 0.4..0.9, which avoids greys, near-black
            // and washed-out colors.
            return color.ToARGB();
        }

        /// <summary>
        /// Returns a random brush.
        /// </summary>
        /// <param name="random"> The current <see cref="Random"/> instance. </param>
        /// <returns> A random <see cref="SolidColorBrush"/>. </returns>
        public static SolidColorBrush NextBrush(this Random random)
        {
            // Each call creates a new brush with a random opaque color.
            return new SolidColorBrush(random.NextColor());
        }
    }
}
