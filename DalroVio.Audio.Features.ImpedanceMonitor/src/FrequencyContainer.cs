/*
 * Holds the lower and upper bounds and the tick labels for a frequency axis, with defaults of 10,
 * 25000 and a tick list running from 10 to 25000. Each setter raises a property-change
 * notification, and only when the new value differs from the stored one.
 */
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
    /// <summary>
    /// Container class for frequency value from x independent ImpedanceMonitors
    /// </summary>
    public class FrequencyContainer : PropertyChangedBase
    {
        private int m_Max = 25000;
        public int Max
        {
            get
            {
                return m_Max;
            }
            set
            {
                if (m_Max != value)
                {
                    m_Max = value;
                    OnPropertyChanged("Max");
                }
            }
        }

        private int m_Min = 10;
        public int Min
        {
            get
            {
                return m_Min;
            }
            set
            {
                if (m_Min != value)
                {
                    m_Min = value;
                    OnPropertyChanged("Min");
                }
            }
        }

        /// <summary>
        /// The ticks are kept as one space-separated string, and the setter compares whole strings,
        /// so assigning identical text raises no notification.
        /// </summary>
        private string m_Ticks = "10 20 30 40 50 60 70 80 90 100 200 300 400 500 600 700 800 900 1000 2000 3000 4000 5000 6000 7000 8000 9000 10000 20000 25000";
        public string Ticks
        {
            get
            {
                return m_Ticks;
            }
            set
            {
                if (m_Ticks != value)
                {
                    m_Ticks = value;
                    OnPropertyChanged("Ticks");
                }
            }
        }

    }
}
