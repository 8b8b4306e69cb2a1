/*
 * History generator that takes each sample from an arbitrary source object through a selector
 * given at construction, and uses the supplied id unchanged.
 */
using DalroVio.Globalization;
using System;

namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public class DynamicHistoryGenerator<T> : BaseHistoryGenerator
    {
        private readonly Func<T, double> m_getTickValue;
        private readonly T m_source;

        public DynamicHistoryGenerator(T source, Func<T, double> getTickValue, string uniqueId, int historySize, double min, double max, double smallChange, UnitMeasure unitMeasure)
            : base(historySize, min, max, smallChange, unitMeasure)
        {
            m_source = source;
            m_getTickValue = getTickValue;

            UniqueId = uniqueId;
        }

        public T Source => m_source;

        protected override double GetTickValue()
        {
            // The selector runs once per Tick, before the sample window is locked.
            return m_getTickValue(m_source);
        }
    }
}
