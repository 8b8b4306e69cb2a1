using System;
using System.Windows;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Describes a GSize zoom entry (i.e the zoom value, its bounds, ticks frequencies)
    /// </summary>
    public class ZoomEntry
    {
        private readonly Rect m_Bounds;

        private readonly double m_MajorTicksPass;

        private readonly string m_Name;

        private readonly double m_TickFrequency;

        /// <summary>
        /// Gets the name of this zoom entry
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// Gets the pass between two major ticks expressed in tick units
        /// </summary>
        public double MajorTicksPass
        {
            get
            {
                return m_MajorTicksPass;
            }
        }

        /// <summary>
        /// Gets the tick interval frequency Defines the pass between each tick.
        /// Always use and to plot pass instead of tickfrequency*ticksPass for better precision 
        /// </summary>
        public double TickFrequency
        {
            get
            {
                return m_TickFrequency;
            }
        }

        /// <summary>
        /// Gets the major tick frequency. Defines how many ticks have to be passed once a 
        /// major tick has to be plotted. Eg: 1 = each tick -> 5 -> each five ticks
        /// </summary>
        public double MajorTickFrequency
        {
            get
            {
                // This is derived on every read, so rounding from the multiplication can creep in.
                // Plot from TickFrequency and MajorTicksPass where precision matters.
                return m_MajorTicksPass*m_TickFrequency;
            }
        }

        /// <summary>
        /// Gets the bounding rect for this zoom
        /// </summary>
        public Rect Bounds
        {
            get
            {
                return m_Bounds;
            }
        }

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="name">The name of this entry</param>
        /// <param name="bounds">The bounding rect for this zoom</param>
        /// <param name="zoomSpaces">How many grids this zoom has</param>
        /// <param name="unitSpaces">How many ticks each space has</param>
        /// <exception cref="ArgumentException">Whether an empty name is passed</exception>
        public ZoomEntry(string name, Rect bounds, int zoomSpaces, int unitSpaces = 1)
        {
            // A name made only of whitespace passes this check.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A not null or empty name must be provided", "name");
            }

            m_Name = name;
            m_Bounds = bounds;
            // The division is done in double because Height is a double, so a zero zoomSpaces or
            // unitSpaces does not throw. A zero zoomSpaces gives an infinite tick frequency, and
            // the next line then yields NaN.
            m_TickFrequency = bounds.Height/zoomSpaces/unitSpaces;
            // This works out to unitSpaces, up to floating-point rounding, so a major tick falls
            // at each grid line. For example, height 100, zoomSpaces 4 and unitSpaces 5 give a
            // tick frequency of 5, a major pass of 5 and a major tick frequency of 25.
            m_MajorTicksPass = bounds.Height/zoomSpaces/m_TickFrequency;
        }

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="name">The name of this entry</param>
        /// <param name="bounds">The bounding rect for this zoom</param>
        /// <param name="tickPass">
        /// Defines the pass between each tick
        /// Always use this and MajorTickPass to plot pass instead of tickfrequency*ticksPass
        /// for better precision
        /// </param>
        /// <param name="majorTickPass">
        /// Defines how many ticks have to be passed before plot a major tick tag.
        /// Eg: 1 -> each tick, 5 -> each 5 ticks
        /// </param>
        /// <exception cref="ArgumentException">Whether an empty name is passed</exception>
        public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A not null or empty name must be provided", "name");
            }

            m_Name = name;
            m_Bounds = bounds;
            // The values are stored as given, with no check for zero, negative or NaN values.
            m_TickFrequency = tickPass;
            m_MajorTicksPass = majorTickPass;
        }

        /// <summary>
        /// The name is returned so an entry displays by its name, for example in a list.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }
}
