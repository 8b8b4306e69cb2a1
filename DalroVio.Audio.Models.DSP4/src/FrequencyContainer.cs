/*
 * Holds a chart's frequency range and its axis tick labels. Each setter stores the new value and
 * raises a property-change notification under the property's name, only when the value actually
 * differs. Defaults span 10 to 25000.
 */
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// Frequency container for live impedance and similar charts.
    /// </summary>
    public class FrequencyContainer : PropertyChangedBase
    {
        private int m_Max = 25000;
        public int Max
        {
            get { return m_Max; }
            set
            {
                // Comparing first means assigning the current value again fires no notification.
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
            get { return m_Min; }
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
        /// The ticks are one space-separated string. The default's first and last entries match the
        /// default Min and Max.
        /// </summary>
        private string m_Ticks = "10 20 30 40 50 60 70 80 90 100 200 300 400 500 600 700 800 900 1000 2000 3000 4000 5000 6000 7000 8000 9000 10000 20000 25000";
        public string Ticks
        {
            get { return m_Ticks; }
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
