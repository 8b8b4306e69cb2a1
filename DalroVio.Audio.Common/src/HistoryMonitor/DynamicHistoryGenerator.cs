/*
 * Samples any source object through a caller-supplied function, so a history can follow something
 * other than one remote component; the caller gives the id, limits, step and unit.
 */
using System;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.HistoryMonitor
{
    public class DynamicHistoryGenerator<T> : BaseHistoryGenerator
    {
        private readonly T m_source;
        private readonly Func<T, double> m_getTickValue;

        public T Source
        {
            get { return m_source; }
        }

        public DynamicHistoryGenerator(T source, Func<T, double> getTickValue, string uniqueId, int historySize, double min, double max, double smallChange, UnitMeasure unitMeasure) 
            : base(historySize, min, max, smallChange, unitMeasure)
        {
            m_source = source;
            m_getTickValue = getTickValue;

            UniqueId = uniqueId;
        }

        /// <summary>
        /// Calls the function on the stored source each tick, with no null or validity check here.
        /// </summary>
        protected override double GetTickValue()
        {
            return m_getTickValue.Invoke(m_source);
        }
    }
}
