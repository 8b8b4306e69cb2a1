/*
 * Holds one set of voltage, current and power readings as plain doubles. Each property reads and
 * writes its own field with no checks or conversions, so nothing keeps the values consistent with
 * one another; for example, PowerFactor is stored as given and is not derived from ActivePower and
 * AppearentPower.
 */
namespace DalroVio.Audio.Test.Measurement
{
    public class APxCalcMeas
    {
        protected double m_Vrms;
        protected double m_Vpeak;
        protected double m_Irms;
        protected double m_Ipeak;
        protected double m_ActivePower;
        protected double m_PeakPower;
        protected double m_AppearentPower;
        protected double m_PowerFactor;

        public double Vrms
        {
            get { return m_Vrms; }
            set { m_Vrms = value; }
        }
        public double Vpeak
        {
            get { return m_Vpeak; }
            set { m_Vpeak = value; }
        }
        public double Irms
        {
            get { return m_Irms; }
            set { m_Irms = value; }
        }
        public double Ipeak
        {
            get { return m_Ipeak; }
            set { m_Ipeak = value; }
        }
        public double ActivePower
        {
            get { return m_ActivePower; }
            set { m_ActivePower = value; }
        }
        public double PeakPower
        {
            get { return m_PeakPower; }
            set { m_PeakPower = value; }
        }
        public double AppearentPower
        {
            get { return m_AppearentPower; }
            set { m_AppearentPower = value; }
        }
        public double PowerFactor
        {
            get { return m_PowerFactor; }
            set { m_PowerFactor = value; }
        }
        public APxCalcMeas()
        {
            // Every reading starts at zero, so a value that was never set reads as 0.0 and cannot
            // be told apart from a measured zero.
            m_Vrms = m_Vpeak = m_Irms = m_Ipeak = m_ActivePower = m_PeakPower = m_AppearentPower = m_PowerFactor = 0.0;
        }

    }
}
