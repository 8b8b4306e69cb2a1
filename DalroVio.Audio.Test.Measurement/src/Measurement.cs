/*
 * Describes one configured test measurement and turns it into a one-line command text. Measurement
 * holds a measure name, limits, a subsystem, units and a channel selection from
 * enMeasurementChannels. EncodeCommandString builds the text from whichever of these are set, and
 * CommandString recomputes it on every read. Name, UseForPrint, CommandString and Result are
 * excluded from XML, so they are not restored after loading.
 */
using System;

namespace DalroVio.Audio.Test.Measurement
{
    /// <summary>
    /// Undefined is the first member, so a MeasurementDevice field that was never assigned reads as
    /// Undefined.
    /// </summary>
    public enum MeasurementDevice
    {
        Undefined,
        PAL,
        Seneca,
        GPIO,
        Hameg,
        K,
        X,
        LITEMOD,
        APx,
        DHCP,
        EightCh,
        M300,
        DSP4,
        AUDIOIN,
		IGT0800,
        QUATTROCANALI,
        MEZZO,
        WFS
    }

    /// <summary>
    /// EncodeCommandString writes the member name itself, so renaming a member changes the produced
    /// command text.
    /// </summary>
    public enum enMeasurementChannels
    {
        ALL,
        CH1,
        CH2,
        CH3,
        CH4,
        CH5,
        CH6,
        CH7,
        CH8,
        CH1_2,
        CH3_4,
        CH5_6,
        CH7_8,
        BothSeparatedCh1Ch2, StereoSeparatedCh1Ch2, StereoCh3Ch4, StereoCh5Ch6, StereoCh7Ch8,
        MeasureRefA7AfterCH, MeasureRefB7BeforeCH, MeasureRefA7EditionB, MeasureRefB7EditionB, MeasureRefA7EditionBLevel2
    }

    [Serializable]
    public class Measurement
    {

        protected string m_Name;
        protected string m_description;
        protected string m_MeasureName;
        protected string m_SubSystem;
        protected string m_PassLowerLimits;
        protected string m_PassUpperLimits;
        protected enMeasurementChannels m_Channels;
        protected bool m_Enabled;
        /// <summary>
        /// m_Print and m_Units get their defaults from these initializers, which run before either
        /// constructor.
        /// </summary>
        protected bool m_Print = true;
        protected string m_Units = "";

        /// <summary>
        /// Every string starts empty, so EncodeCommandString omits it; channels default to ALL and
        /// the measurement starts enabled.
        /// </summary>
        public Measurement()
        {
            m_Name = "";
            m_description = "";
            m_MeasureName = "";
            m_SubSystem = "";
            m_PassLowerLimits = "";
            m_PassUpperLimits = "";
            m_MeasureName = "";
            m_Channels = enMeasurementChannels.ALL;
            m_Enabled = true;
        }

        /// <summary>
        /// MeasName sets Name only, not Measures. The command text uses Measures, so a measurement
        /// built this way encodes no Name= part until Measures is set.
        /// </summary>
        public Measurement(string MeasName)
        {
            m_Name = MeasName;
            m_description = "";
            m_SubSystem = "";
            m_PassLowerLimits = "";
            m_PassUpperLimits = "";
            m_MeasureName = "";
            m_Channels = enMeasurementChannels.ALL;
            m_Enabled = true;
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }


        public string PassLowerLimits
        {
            get { return m_PassLowerLimits; }
            set { m_PassLowerLimits = value; }
        }


        public string PassUpperLimits
        {
            get { return m_PassUpperLimits; }
            set { m_PassUpperLimits = value; }
        }


        public string Measures
        {
            get { return m_MeasureName; }
            set { m_MeasureName = value; }
        }


        public enMeasurementChannels Channels
        {
            get { return m_Channels; }
            set { m_Channels = value; }
        }


        public string SubSystem
        {
            get { return m_SubSystem; }
            set { m_SubSystem = value; }
        }

        public string Units
        {
            get { return m_Units; }
            set { m_Units = value; }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }


        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }


        [System.Xml.Serialization.XmlIgnore()]
        public bool UseForPrint
        {
            get { return m_Print; }
            set { m_Print = value; }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public string CommandString
        {
            get { return EncodeCommandString(); }
        }

        /// <summary>
        /// Result is never set by the constructors, so it starts false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool Result { get; set; }

        /// <summary>
        /// For example, Measures "Vout", SubSystem "AMP", lower "0.5", upper "1.2", CH1 and Units
        /// "V" give: MEASUREMENT Name= 'Vout' SubSystem= AMP Lower= 0.5 Upper= 1.2 Channels= CH1
        /// Units= 'V'. A field set to null is not equal to "", so its label is still appended,
        /// followed by empty text.
        /// </summary>
        public string EncodeCommandString()
        {
            string encoded = "MEASUREMENT";

            if (m_MeasureName != "")
            {
                encoded = encoded + " Name= '" + m_MeasureName + "'";
            }

            if (m_SubSystem != "")
            {
                encoded = encoded + " SubSystem= " + m_SubSystem;
            }

            if (m_PassLowerLimits != "")
            {
                encoded = encoded + " Lower= " + m_PassLowerLimits;
            }

            if (m_PassUpperLimits != "")
            {
                encoded = encoded + " Upper= " + m_PassUpperLimits;
            }

            // Channels is always written, even for the default ALL. Enum.GetName returns null for
            // an undefined value, and that concatenates as empty text.
            encoded = encoded + " Channels= " + Enum.GetName(typeof(enMeasurementChannels), m_Channels);


            if (m_Units != "")
            {
                encoded = encoded + " Units= '" + m_Units + "'";
            }

            return encoded;
        }
    }
}
