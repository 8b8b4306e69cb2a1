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

        public double Min
        {
            get => m_min;
            set => SetPropertyValueWithPropertyEvents(value, ref m_min);
        }

        public double Max
        {
            get => m_max;
            set => SetPropertyValueWithPropertyEvents(value, ref m_max);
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
    }
}
