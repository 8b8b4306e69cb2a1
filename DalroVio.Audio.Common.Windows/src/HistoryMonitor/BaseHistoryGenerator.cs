/*
 * Keeps a fixed-length window of samples and a separate list of reference values, and exposes both
 * as points whose x is the list position. Subclasses supply each sample through GetTickValue; Tick
 * either overwrites a slot in place or, for an index past the window, drops the oldest sample and
 * appends. MinValue and MaxValue are maintained incrementally: they are recomputed over the window
 * only when the value leaving it was an extreme, and the new sample can only widen them. All list
 * changes happen under the lists' write locks, while property-change notifications are raised
 * after the locks are released.
 */
using DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Point = DalroVio.Graphics.Point;
using Rect = DalroVio.Graphics.Rect;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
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

        protected BaseHistoryGenerator(int historySize, double min, double max, double smallChange, UnitMeasure unitMeasure)
        {
            // The window starts full of NaN, so Points yields HistorySize points from the start,
            // and NaN marks slots that have no sample yet.
            m_values = new ThreadSafeList<double>(Enumerable.Repeat(double.NaN, historySize));
            m_referenceValues = new ThreadSafeList<double>();
            HistorySize = historySize;

            m_minValue = double.NaN;
            m_maxValue = double.NaN;

            // A reversed range is swapped, so m_min is never above m_max.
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

            // With 600 samples, min -60 and max 0, this gives Rect(0, -60, 599, 60).
            m_bounds = new Rect(0, m_min, historySize - 1, m_max - m_min);
        }

        public Rect Bounds => m_bounds;

        public double Max => m_max;

        public double Min => m_min;

        public double MinValue
        {
            get => m_minValue;
            private set
            {
                // NaN never equals NaN, so assigning NaN while the value is already NaN still
                // raises a notification.
                if (m_minValue == value)
                {
                    return;
                }

                m_minValue = value;

                OnPropertyChanged(nameof(MinValue));
            }
        }

        public double MaxValue
        {
            get => m_maxValue;
            private set
            {
                if (m_maxValue == value)
                {
                    return;
                }

                m_maxValue = value;

                OnPropertyChanged(nameof(MaxValue));
            }
        }

        public double SmallChange => m_smallChange;

        public UnitMeasure UnitMeasure => m_unitMeasure;

        public int HistorySize { get; private set; }

        public IEnumerable<Point> Points
        {
            get
            {
                // ToArray takes a snapshot, so enumeration neither holds the lock nor sees later
                // ticks; x is the list position, not the index given to Tick.
                foreach (var item in m_values.ToArray().Select((x, i) => new Point(i, x)))
                {
                    yield return item;
                }
            }
        }

        public IEnumerable<Point> ReferencePoints
        {
            get
            {
                foreach (var item in m_referenceValues.ToArray().Select((x, i) => new Point(i, x)))
                {
                    yield return item;
                }
            }
        }

        public string UniqueId { get; protected set; }

        public void ClearReferenceValues()
        {
            m_referenceValues.Clear();

            OnPropertyChanged(nameof(ReferencePoints));
        }

        public void SetReferenceValues(IEnumerable<double> values)
        {
            // Clearing and refilling happen under one write lock, so a reader never sees a
            // half-filled list.
            using (var token = m_referenceValues.Lock.CreateWriteToken())
            {
                token.Acquire();

                m_referenceValues.Clear();
                m_referenceValues.AddRange(values);
            }

            OnPropertyChanged(nameof(ReferencePoints));
        }

        protected abstract double GetTickValue();

        public void Tick(int index, bool redraw)
        {
            // The sample is fetched before the lock is taken, so a slow source does not block
            // readers.
            var value = GetTickValue();

            using (var token = m_values.Lock.CreateWriteToken())
            {
                token.Acquire();

                // An index inside the window overwrites that slot and leaves every other slot in
                // place.
                if (index < HistorySize)
                {
                    var replaced = m_values[index];
                    m_values[index] = value;

                    // An overwritten extreme is recomputed over the window, NaN gaps left out.
                    if (replaced == MinValue)
                    {
                        // NaN is filtered out because Enumerable.Min returns NaN when the sequence
                        // contains a NaN; Max already passes over NaN unless every element is NaN.
                        MinValue = m_values.Where(x => !double.IsNaN(x)).DefaultIfEmpty(double.NaN).Min();
                    }
                    if (replaced == MaxValue)
                    {
                        MaxValue = m_values.Max();
                    }
                }
                else
                {
                    var datum = double.NaN;

                    // An index at or beyond HistorySize scrolls the window. Because the list
                    // starts with HistorySize entries, it removes the oldest sample and appends,
                    // so the count stays constant. For example, window [1,5,2] with min 1 and max
                    // 5, ticked with 4, drops 1, recomputes min over [5,2] as 2, then appends to
                    // get [5,2,4] with max 5.
                    if (m_values.Count >= HistorySize)
                    {
                        datum = m_values[0];

                        m_values.RemoveAt(0);

                        // If we remove one of the max or min values from our list, we update that value based on the remaining values.
                        if (!double.IsNaN(datum))
                        {
                            if (datum == MinValue)
                            {
                                MinValue = m_values.Where(x => !double.IsNaN(x)).DefaultIfEmpty(double.NaN).Min();
                            }
                            else if (datum == MaxValue)
                            {
                                MaxValue = m_values.Max();
                            }
                        }
                    }

                    m_values.Add(value);
                }

                // Either extreme that is still NaN takes the first sample that arrives.
                if (value > MaxValue || double.IsNaN(MaxValue))
                {
                    MaxValue = value;
                }

                if (value < MinValue || double.IsNaN(MinValue))
                {
                    MinValue = value;
                }
            }

            // Callers can pass false to record several ticks and notify only once.
            if (redraw)
            {
                OnPropertyChanged(nameof(Points));
            }
        }
    }
}
