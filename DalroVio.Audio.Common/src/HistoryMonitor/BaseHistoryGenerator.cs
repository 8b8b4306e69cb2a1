/*
 * Keeps a fixed window of samples for a plot, an optional list of reference values, and the lowest
 * and highest sample in the window. A subclass supplies each sample through GetTickValue. Tick
 * either writes it into a given slot or, once the index reaches the window size, drops the oldest
 * sample and appends the new one. Sample writes happen under the list's write lock, and change
 * notifications tell a view to reread the extremes, Points or ReferencePoints.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.Audio.Common.HistoryMonitor.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public abstract class BaseHistoryGenerator : PropertyChangedBase, IHistoryGenerator
    {
        private readonly Rect m_bounds;
        private readonly double m_max;
        private readonly double m_min;
        private readonly ThreadSafeList<double> m_referenceValues;
        private readonly double m_smallChange;
        private readonly UnitMeasure m_unitMeasure;
        private readonly ThreadSafeList<double> m_values;
        private double m_maxValue;
        private double m_minValue;

        public Rect Bounds
        {
            get { return m_bounds; }
        }

        public double Max
        {
            get { return m_max; }
        }

        public double Min
        {
            get { return m_min; }
        }

        public double MinValue
        {
            get { return m_minValue; }
            private set
            {
                // NaN never equals itself, so assigning NaN while the value is already NaN still
                // raises the change.
                if (m_minValue == value) return;

                m_minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public double MaxValue
        {
            get { return m_maxValue; }
            private set
            {
                if (m_maxValue == value) return;

                m_maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public double SmallChange
        {
            get { return m_smallChange; }
        }

        public UnitMeasure UnitMeasure
        {
            get { return m_unitMeasure; }
        }

        public int HistorySize { get; private set; }

        /// <summary>
        /// Reads the values once through ToArray and yields from that array; X is the slot index,
        /// and unsampled NaN slots come out as points with a NaN Y.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get
            {
                var values = m_values.ToArray();

                for (int i = 0; i < values.Length; i++)
                    yield return new Point(i, values[i]);
            }
        }

        public IEnumerable<Point> ReferencePoints
        {
            get
            {
                var values = m_referenceValues.ToArray();

                for (int i = 0; i < values.Length; i++)
                    yield return new Point(i, values[i]);
            }
        }

        public string UniqueId { get; protected set; }

        protected BaseHistoryGenerator(int historySize, double min, double max, double smallChange, UnitMeasure unitMeasure)
        {
            // The window starts with every slot NaN, so ticks with indexes below historySize
            // overwrite slots in place and unsampled slots stay gaps.
            m_values = new ThreadSafeList<double>(Enumerable.Repeat(double.NaN, historySize));
            m_referenceValues = new ThreadSafeList<double>();
            HistorySize = historySize;
            m_minValue = double.NaN;
            m_maxValue = double.NaN;

            // Reversed limits are swapped so Min never exceeds Max; equal limits give a
            // zero-height area.
            if (min < max)
            {
                m_min = min;
                m_max = max;
            }
            else
            {
                m_min = max;
                m_max = min;
            }

            m_smallChange = smallChange;
            m_unitMeasure = unitMeasure;

            // Built from origin (0, Min) with extents historySize - 1 and Max - Min; 600 slots
            // with limits 10 and -10 give (0, -10, 599, 20).
            m_bounds = new Rect(0, m_min, historySize - 1, m_max - m_min);
        }

        public void ClearReferenceValues()
        {
            m_referenceValues.Clear();
            OnPropertyChanged("ReferencePoints");
        }

        public void SetReferenceValues(IEnumerable<double> values)
        {
            // Clear and refill happen under one write token, so a reader holding the same lock
            // sees either the old set or the new one, not a partly filled list.
            using (var token = m_referenceValues.Lock.CreateWriteToken())
            {
                token.Acquire();
                m_referenceValues.Clear();
                m_referenceValues.AddRange(values);
            }

            OnPropertyChanged("ReferencePoints");
        }

        public void Tick(int index, bool redraw)
        {
            // The sample is read before the lock is taken, so reading the remote state does not
            // happen while the lock is held.
            double tickValue = GetTickValue();

            using (var token = m_values.Lock.CreateWriteToken())
            {
                token.Acquire();

                if (index < HistorySize)
                {
                    // A replaced NaN slot never matches an extreme, because NaN compares unequal,
                    // so filling a gap never triggers a rescan.
                    double replaced = m_values[index];
                    m_values[index] = tickValue;

                    // An overwritten extreme is recomputed over the window, NaN gaps left out.
                    if (replaced == MinValue)
                        MinValue = m_values.Where(x => !double.IsNaN(x)).DefaultIfEmpty(double.NaN).Min();
                    if (replaced == MaxValue)
                        MaxValue = m_values.Max();
                }
                else
                {
                    // Any index at or past HistorySize scrolls the window, and the index value
                    // itself is ignored; once HistorySize values are held, the oldest is removed
                    // before the append, so the count stays at HistorySize.
                    if (m_values.Count >= HistorySize)
                    {
                        double removed = m_values[0];
                        m_values.RemoveAt(0);

                        // Only a removed sample equal to the current min, or failing that the max,
                        // forces a rescan of the remaining values.
                        if (!double.IsNaN(removed))
                        {
                            if (removed == MinValue)
                                MinValue = m_values.Where(x => !double.IsNaN(x)).DefaultIfEmpty(double.NaN).Min();
                            else if (removed == MaxValue)
                                MaxValue = m_values.Max();
                        }
                    }
                    m_values.Add(tickValue);
                }

                // A new sample can extend either extreme; an extreme that is NaN is replaced by
                // any sample, and a NaN sample leaves a NaN extreme as NaN.
                if (tickValue > MaxValue || double.IsNaN(MaxValue))
                    MaxValue = tickValue;

                if (tickValue < MinValue || double.IsNaN(MinValue))
                    MinValue = tickValue;
            }

            // Points is raised outside the lock and only when redraw is set, so a caller can tick
            // several times and redraw once.
            if (redraw)
                OnPropertyChanged("Points");
        }

        /// <summary>
        /// Supplies the next sample; returning NaN records a gap.
        /// </summary>
        protected abstract double GetTickValue();
    }
}
