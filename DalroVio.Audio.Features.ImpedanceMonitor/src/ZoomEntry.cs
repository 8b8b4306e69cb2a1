/*
 * Holds an immutable zoom preset: a named plot bounds rectangle with its tick spacing and Y tick
 * text.
 */
using System.Windows;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
    public class ZoomEntry
    {
        readonly Rect m_Bounds;
        readonly double m_MajorTicksPass;
        readonly string m_Name;
        readonly double m_TickFrequency;
        readonly string m_YTicks;

        public string Name { get { return m_Name; } }
        public string YTicks { get { return m_YTicks; } }
        public double MajorTicksPass { get { return m_MajorTicksPass; } }
        public double TickFrequency { get { return m_TickFrequency; } }
        /// <summary>
        /// Derived from the two stored values. For example, a tick spacing of 0.5 with a multiplier
        /// of 4 gives major ticks every 2.
        /// </summary>
        public double MajorTickFrequency { get { return m_MajorTicksPass * m_TickFrequency; } }
        public Rect Bounds { get { return m_Bounds; } }

        public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass, string yTicks)
        {
            m_Name = name;
            m_Bounds = bounds;
            // The tickPass argument is stored as the minor tick spacing.
            m_TickFrequency = tickPass;
            m_MajorTicksPass = majorTickPass;
            m_YTicks = yTicks;
        }
    }
}
