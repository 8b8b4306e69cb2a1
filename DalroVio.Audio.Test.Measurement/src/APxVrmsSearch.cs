/*
 * Holds one input level and three result lists for a voltage search.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Test.Measurement
{
    public class APxVrmsSearch
    {
        
        protected double m_inVrms;
        protected List<double> m_outVrmsByRecursive;
        protected List<double> m_outVrms;
        protected List<double> m_outVpeak;

        public double Vrms_In
        {
            set { m_inVrms = value; }
            get { return m_inVrms; }
        }
        public List<double> VrmsRecursive_Out
        {
            set { m_outVrmsByRecursive = value; }
            get { return m_outVrmsByRecursive; }
        }
        public List<double> Vrms_Out
        {
            set { m_outVrms = value; }
            get { return m_outVrms; }
        }
        public List<double> Vpeak_Out
        {
            set { m_outVpeak = value; }
            get { return m_outVpeak; }
        }
        
        /// <summary>
        /// Each list is created empty here, so callers can append without a null check. The setters
        /// replace a whole list with the caller's own instance, so later changes made through
        /// either reference show in both.
        /// </summary>
        public APxVrmsSearch()
        {
            m_inVrms=0.0;
            m_outVrmsByRecursive = new List<double>();
            m_outVrms = new List<double>();
            m_outVpeak = new List<double>();
        }
    }
}
