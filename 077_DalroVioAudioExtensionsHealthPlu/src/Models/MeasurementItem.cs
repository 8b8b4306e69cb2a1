using System;
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// A measured item drawn on the health graphs; each gets its own colour.
    /// </summary>
    public class MeasurementItem
    {
        private static readonly Random m_random = new Random();

        /// <summary>An opaque colour with random red, green and blue.</summary>
        public static Color GetRandomColor()
        {
            var rgb = new byte[3];
            lock (m_random)
            {
                m_random.NextBytes(rgb);
            }

            return Color.FromArgb(255, rgb[0], rgb[1], rgb[2]);
        }
    }
}
