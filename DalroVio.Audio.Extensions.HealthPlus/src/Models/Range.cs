using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// Visible window (Min..Max) of a graph axis inside its absolute limits; SmallChange is the
    /// finest step of the axis.
    /// </summary>
    public class Range : DisposablePropertyChangedBase
    {
        private double m_min;
        private double m_max;
        private double m_absoluteMin;
        private double m_absoluteMax;
        private double m_smallChange;

        public Range()
        {
        }

        /// <summary>Copies the limits and the step of another range.</summary>
        public Range(Range source)
        {
            m_min = source.Min;
            m_max = source.Max;
            m_absoluteMin = source.AbsoluteMin;
            m_absoluteMax = source.AbsoluteMax;
            m_smallChange = source.SmallChange;
        }

        public double Min
        {
            get => m_min;
            set
            {
                if (SetPropertyValueWithPropertyEvents(value, ref m_min))
                {
                    OnMinChanged();
                }
            }
        }

        public double Max
        {
            get => m_max;
            set
            {
                if (SetPropertyValueWithPropertyEvents(value, ref m_max))
                {
                    OnMaxChanged();
                }
            }
        }

        public double AbsoluteMin
        {
            get => m_absoluteMin;
            set => SetPropertyValueWithPropertyEvents(value, ref m_absoluteMin);
        }

        public double AbsoluteMax
        {
            get => m_absoluteMax;
            set => SetPropertyValueWithPropertyEvents(value, ref m_absoluteMax);
        }

        public double SmallChange
        {
            get => m_smallChange;
            set => SetPropertyValueWithPropertyEvents(value, ref m_smallChange);
        }

        protected virtual void OnMinChanged()
        {
        }

        protected virtual void OnMaxChanged()
        {
        }
    }
}
