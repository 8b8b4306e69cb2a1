using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// A measured item drawn on the health graphs (a row of the measurements page): one value of one
    /// source (an amplifier's temperature, an input's level, a phase's voltage...), sampled in time
    /// by the measurements page. Each gets its own colour. The graph shows at most two
    /// <see cref="Parameter"/>s at once, one on each side ruler.
    /// </summary>
    public class MeasurementItem : PropertyChangedBase
    {
        private static readonly Random m_random = new Random();

        private readonly Func<double> m_readValue;
        private readonly List<Point> m_points = new List<Point>();
        private bool m_visible;
        private double m_cursorValue = double.NaN;

        /// <param name="source">The row (amplifier, input, phase...) whose value is measured.</param>
        /// <param name="parameter">The kind of value (temperature, level, voltage...), with its unit.</param>
        /// <param name="name">The text of the row: the source's name.</param>
        /// <param name="readValue">Reads the value now; NaN when there is no valid reading.</param>
        /// <param name="min">The lowest value the parameter can take.</param>
        /// <param name="max">The highest value the parameter can take.</param>
        public MeasurementItem(object source, string parameter, string name, Func<double> readValue, double min, double max)
        {
            Source = source;
            Parameter = parameter;
            Name = name;
            Min = min;
            Max = max;
            m_readValue = readValue;
            Color = GetRandomColor();
        }

        public object Source { get; }

        public string Parameter { get; }

        public string Name { get; }

        public double Min { get; }

        public double Max { get; }

        public Color Color { get; }

        /// <summary>Whether the item's curve is shown on the graph.</summary>
        public bool Visible
        {
            get => m_visible;
            set => SetPropertyValueWithPropertyEvents(value, ref m_visible);
        }

        /// <summary>The value under the graph's cursor; NaN where nothing was sampled.</summary>
        public double CursorValue
        {
            get => m_cursorValue;
            set => SetPropertyValueWithPropertyEvents(value, ref m_cursorValue);
        }

        /// <summary>The samples: X is the time (OLE Automation date), Y the value (NaN: no reading).</summary>
        public IList<Point> Points
        {
            get
            {
                lock (m_points)
                {
                    return m_points.ToList();
                }
            }
        }

        /// <summary>Reads the value and keeps it as the sample of <paramref name="time"/>.</summary>
        public void Sample(DateTime time)
        {
            var value = m_readValue();
            lock (m_points)
            {
                m_points.Add(new Point(time.ToOADate(), value));
            }

            OnPropertyChanged(nameof(Points));
        }

        /// <summary>The last sample taken at or before <paramref name="time"/> (OLE Automation date), or NaN.</summary>
        public double ValueAt(double time)
        {
            lock (m_points)
            {
                for (int i = m_points.Count - 1; i >= 0; i--)
                {
                    if (m_points[i].X <= time)
                    {
                        return m_points[i].Y;
                    }
                }
            }

            return double.NaN;
        }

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
