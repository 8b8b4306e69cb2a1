/*
 * Describes one named zoom level as a bounds rectangle, the spacing of minor ticks, and how many
 * minor ticks make up a major tick. One constructor derives the spacing from the height of the
 * bounds, and the other takes it as given. No value changes after construction.
 */
#region #description

#endregion

#region #using Directives

using System;
using System.Windows;

#endregion

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class ZoomEntry
    {
        #region Private Fields

        readonly System.Windows.Rect m_Bounds;
        readonly double m_MajorTicksPass;
        readonly string m_Name;
        readonly double m_TickFrequency;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }
        /// <summary>
        /// Gets the major ticks pass
        /// </summary>
        /// <value>The major ticks pass.</value>
        public double MajorTicksPass
        {
            get
            {
                return m_MajorTicksPass;
            }
        }
        /// <summary>
        /// Gets the tick frequency
        /// </summary>
        /// <value>The tick frequency.</value>
        public double TickFrequency
        {
            get
            {
                return m_TickFrequency;
            }
        }

        /// <summary>
        /// Spacing between major ticks. For example, a tick frequency of 5 with a major pass of 2
        /// gives 10.
        /// </summary>
        public double MajorTickFrequency
        {
            get
            {
                return m_MajorTicksPass * m_TickFrequency;
            }
        }
        /// <summary>
        /// Gets the bounds
        /// </summary>
        /// <value>The bounds.</value>
        public System.Windows.Rect Bounds
        {
            get
            {
                return m_Bounds;
            }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Splits the height into zoomSpaces major intervals of unitSpaces ticks each. Example:
        /// height 60, zoomSpaces 6 and unitSpaces 2 give a tick frequency of 5 and a major pass of
        /// 2. The major pass works out to unitSpaces, up to rounding. A zero zoomSpaces, unitSpaces
        /// or height gives infinite, NaN or zero values instead of an exception.
        /// </summary>
        public ZoomEntry(string name, Rect bounds, int zoomSpaces, int unitSpaces = 1)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A not null or empty name must be provided", "name");

            m_Name = name;
            m_Bounds = bounds;

         
            m_TickFrequency = bounds.Height / zoomSpaces / unitSpaces;
            m_MajorTicksPass = bounds.Height / zoomSpaces / m_TickFrequency;
        }
        /// <summary>
        /// Stores the tick spacing and major pass as given, without checking them.
        /// </summary>
        public ZoomEntry(string name, Rect bounds, double tickPass, double majorTickPass)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A not null or empty name must be provided", "name");

            m_Name = name;
            m_Bounds = bounds;

            m_TickFrequency = tickPass;
            m_MajorTicksPass = majorTickPass;
        }

        #endregion

        /// <summary>
        /// The text form is the name alone.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }
}
