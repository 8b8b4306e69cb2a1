/*
 * Keeps a sliding history of up to MaxSamples gain-reduction values, storing at most one per
 * second, and exposes it as graph points. Add drops the oldest value once the list is full and
 * raises PropertyChanged for Points. Reset empties the list and rewinds the timestamp so the next
 * Add is stored at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Graphics;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class GainReductionHistory : IPointGenerator, INotifyPropertyChanged
    {
        public const int MAX_SAMPLES = 600;

        private static readonly TimeSpan m_StoreDelay = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Static bounds for the default sample count; each instance computes its own Bounds from
        /// its MaxSamples in the constructor.
        /// </summary>
        public static Rect BOUNDS = new Rect(0, 0, MAX_SAMPLES - 1, 10);

        private List<double> m_Values;

        private DateTime m_LastStore = DateTime.MinValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<double> Values
        {
            get { return m_Values.AsReadOnly(); }
        }

        public IEnumerable<Point> Points
        {
            get
            {
                // Pads the left with zero points so the newest value lands at x = MaxSamples - 1.
                // With 600 samples and 3 values, x 0 to 596 are 0 and the values sit at 597, 598
                // and 599.
                int skipped = MaxSamples - m_Values.Count;

                for (int i = 0; i < skipped; i++)
                {
                    yield return new Point(i, 0);
                }

                for (int i = 0; i < m_Values.Count; i++)
                {
                    yield return new Point(i + skipped, m_Values[i]);
                }
            }
        }

        public int MaxSamples { get; private set; }

        public Rect Bounds { get; private set; }

        public GainReductionHistory(int maxSamples = MAX_SAMPLES)
        {
            m_Values = new List<double>();
            MaxSamples = maxSamples;
            Bounds = new Rect(0, 0, MaxSamples - 1, 10);
        }

        public void Add(double value)
        {
            DateTime now = DateTime.Now;

            if (now - m_LastStore >= m_StoreDelay)
            {
                m_LastStore = now;

                if (m_Values.Count >= MaxSamples)
                {
                    m_Values.RemoveAt(0);
                }

                m_Values.Add(value);

                InvalidatePoints();
            }
        }

        public void Reset()
        {
            m_LastStore = DateTime.MinValue; // To initiate any change
            m_Values = new List<double>();

            InvalidatePoints();
        }
        
        private void InvalidatePoints()
        {
            OnPropertyChanged("Points");
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
            {
                h(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
