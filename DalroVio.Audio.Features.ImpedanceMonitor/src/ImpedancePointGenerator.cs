/*
 * Supplies plottable point sequences for impedance curves, pairing stored X values with Y values
 * that can be shown on a base-10 log scale. Consumers read Points and redraw when a
 * PropertyChanged event for "Points" arrives. Visibility and log-scale changes raise that event
 * themselves, but replacing or editing the value lists does not, so callers must then call
 * InvalidatePoints. The grouping classes set up a magnitude and phase generator pair, and two
 * independent such pairs labelled Good and Bad.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Graphics;
using Point = DalroVio.Graphics.Point;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
    public class ImpedancePointGenerator : DependencyObject, IPointGenerator, INotifyPropertyChanged
    {
        PropertyChangedEventHandler m_PropertyChanged;
        bool m_UseLog10;
        bool m_Visible;
        List<double> m_Xvalues;
        List<double> m_Yvalues;
        string m_DataType = "";

        /// <summary>
        /// The handler is combined into the private delegate field, which the setters and
        /// InvalidatePoints copy to a local before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(m_PropertyChanged, value); }
            remove { m_PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(m_PropertyChanged, value); }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                // Raises "Points" rather than "Visible", because hiding changes what Points yields
                // and listeners need to redraw.
                if (m_Visible != value)
                {
                    m_Visible = value;
                    PropertyChangedEventHandler handler = m_PropertyChanged;
                    if (handler != null)
                        handler(this, new PropertyChangedEventArgs("Points"));
                }
            }
        }

        public int Channel { get; set; }

        public string DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }
        public List<double> Yvalues
        {
            get { return m_Yvalues; }
            set
            {
                // Raises no change notification; call InvalidatePoints after replacing or mutating
                // either list.
                m_Yvalues = value;
            }
        }
        public List<double> Xvalues
        {
            get { return m_Xvalues; }
            set
            {
                m_Xvalues = value;
            }
        }
        public bool UseLog10
        {
            get { return m_UseLog10; }
            set
            {
                if (m_UseLog10 != value)
                {
                    m_UseLog10 = value;
                    InvalidatePoints();
                }
            }
        }

        /// <summary>
        /// Seeds 128 samples: X runs 0 to 127 and every Y is 0.
        /// </summary>
        public ImpedancePointGenerator(int channel, string dataType, bool visible, bool useLog10)
        {
            m_UseLog10 = useLog10;
            Channel = channel;
            m_DataType = dataType;
            m_Yvalues = new List<double>();
            m_Xvalues = new List<double>();
            m_Visible = visible;
            for (int index = 0; index < 128; index++)
            {
                m_Xvalues.Add(index);
                m_Yvalues.Add(0);
            }
        }

        public IEnumerable<Point> Points
        {
            get
            {
                // When hidden, the sequence is empty rather than null.
                if (Visible)
                {
                    // Iterates over the Y count and indexes X with the same index, so Xvalues must
                    // hold at least as many entries as Yvalues.
                    for (int index = 0; index < m_Yvalues.Count; index++)
                    {
                        double value = m_Yvalues[index];
                        if (m_UseLog10)
                        {
                            // Zero maps to NaN instead of negative infinity. For example, 100
                            // becomes 2, and a negative Y also gives NaN from Math.Log10.
                            value = value == 0 ? double.NaN : Math.Log10(value);
                        }
                        yield return new Point(m_Xvalues[index], value);
                    }
                }
            }
        }

        public void InvalidatePoints()
        {
            PropertyChangedEventHandler handler = m_PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs("Points"));
        }
    }

    public class ImpedancePointGenerators
    {
        public ImpedancePointGenerator Phase { get; set; }
        public ImpedancePointGenerator Magnitude { get; set; }

        public ImpedancePointGenerators()
        {
            // Magnitude is plotted on the log scale and phase linearly, both on channel 1 and
            // visible.
            Magnitude = new ImpedancePointGenerator(1, "M", true, true);
            Phase = new ImpedancePointGenerator(1, "P", true, false);
        }
    }

    public class ImpedancePointGeneratorWrapper
    {
        public ImpedancePointGenerators Good { get; set; }
        public ImpedancePointGenerators Bad { get; set; }

        public ImpedancePointGeneratorWrapper()
        {
            Good = new ImpedancePointGenerators();
            Bad = new ImpedancePointGenerators();
        }
    }
}
