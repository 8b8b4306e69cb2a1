/*
 * Carries four descriptive strings about an instrument, each behind a plain get/set pair, in a
 * class marked for serialization.
 */
using System;

namespace DalroVio.Audio.Test.Measurement
{
    [Serializable]
    public class APxInfo
    {
        protected string m_HwModel;
        protected string m_InstrumentID;
        protected string m_AdjustmentDate;
        protected string m_SwVer;

        public string HwModel
        {
            get { return m_HwModel; }
            set { m_HwModel = value; }
        }
        public string InstrumentID
        {
            get { return m_InstrumentID; }
            set { m_InstrumentID = value; }
        }
        public string AdjustmentDate
        {
            get { return m_AdjustmentDate; }
            set { m_AdjustmentDate = value; }
        }
        public string SwVer
        {
            get { return m_SwVer; }
            set { m_SwVer = value; }
        }

        /// <summary>
        /// Every field starts as an empty string, so none reads as null after construction unless a
        /// setter later assigns null.
        /// </summary>
        public APxInfo()
        {
            m_HwModel = "";
            m_InstrumentID = "";
            m_AdjustmentDate = "";
            m_SwVer = "";
        }
    }
}
