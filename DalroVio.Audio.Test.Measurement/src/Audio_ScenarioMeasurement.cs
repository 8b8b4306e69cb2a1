/*
 * Defines the data for one analyzer measurement and its results, shaped for XML serialization.
 * APxMeasurement keeps each series twice: numeric lists that the XmlSerializer skips, and string
 * lists that it writes. Meter values and lower and upper limits use the same double/string pairs.
 * LGTxMeasurement adds sweep and noise-gain settings kept as text, details of the first failure,
 * and limit lists suffixed _L and _R. It also has a copy constructor and two helpers that empty
 * either the limit lists or the value lists.
 */
using System;
using System.Collections.Generic;


namespace DalroVio.Audio.Test.Measurement
{
    /// <summary>
    /// There are three result shapes: meter readings, X-Y pairs, or X with two Y series.
    /// APxMeasurement itself stores its result type as a free string, not as this enum.
    /// </summary>
    public enum ApxResultType { HasMeters, HasXYValues, HasXYYValues };


    [Serializable]
    public class APxSignalPathSetup
    {
        protected string m_OutputConnector;
        protected int m_OutputChannelsCount;

        /// <summary>
        /// The constructor leaves both fields at their defaults: a null connector and a channel
        /// count of zero.
        /// </summary>
        public APxSignalPathSetup()
        {
        }
    }

    
    [Serializable]
    public class APxMeasurement
    {
        /// <summary>
        /// Slot and step have no public properties, so only derived classes read or set them, as
        /// the LGTxMeasurement copy constructor does.
        /// </summary>
        protected int m_Slot;
        protected int m_Step;
        protected int m_MeasIndex;
        protected string m_SignalPath;
        protected string m_description;
        protected string m_MeasureName;
        protected string m_Type;
        protected string m_ResultType;
        /// <summary>
        /// The axis names have no properties either; only the derived copy constructor touches
        /// them.
        /// </summary>
        protected string m_Xaxis;
        protected string m_Yaxis;
        protected string m_XUnits;
        protected string m_YLUnits;
        protected string m_YRUnits;
        protected bool m_HasPassed;
        protected string m_TimeStamp;

        /// <summary>
        /// Each instance gets its own TestplanReference object, so references are never shared
        /// between measurements.
        /// </summary>
        public DalroVio.Audio.Test.BurnInTypes.TestplanReference TestplanReference = new BurnInTypes.TestplanReference();

        /// <summary>
        /// Lists marked XmlIgnore are not written to XML. After deserialization they stay empty,
        /// and only the string lists are restored; code that needs doubles after loading must parse
        /// those strings again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<double> XNumericValuesCh1 = new List<double>();
        [System.Xml.Serialization.XmlIgnore]
        public List<double> XNumericValuesCh2 = new List<double>();
        [System.Xml.Serialization.XmlIgnore]
        public List<double> YLNumericValuesCh1 = new List<double>();
        [System.Xml.Serialization.XmlIgnore]
        public List<double> YRNumericValuesCh1 = new List<double>();
        [System.Xml.Serialization.XmlIgnore]
        public List<double> YLNumericValuesCh2 = new List<double>();
        [System.Xml.Serialization.XmlIgnore]
        public List<double> YRNumericValuesCh2 = new List<double>();
        /// <summary>
        /// These string lists are what XML keeps. They come per channel, with one X list and
        /// separate left (YL) and right (YR) Y lists.
        /// </summary>
        public List<string> XValuesCh1 = new List<string>();
        public List<string> XValuesCh2 = new List<string>();
        public List<string> YLValuesCh1 = new List<string>();
        public List<string> YRValuesCh1 = new List<string>();
        public List<string> YLValuesCh2 = new List<string>();
        public List<string> YRValuesCh2 = new List<string>();


        public List<string> ChannelNames = new List<string>();

        /// <summary>
        /// Meter readings follow the same pairing: the doubles are skipped by XML and the strings
        /// are written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<double> MeterValuesDouble = new List<double>();
        public List<string> MeterValues = new List<string>();

        /// <summary>
        /// The limits are paired the same way. The derived class's ClearLimitLists does not empty
        /// these base limit lists.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<double> LowerLimitValuesDouble = new List<double>();
        public List<string> LowerLimitValues = new List<string>();

        [System.Xml.Serialization.XmlIgnore]
        public List<double> UpperLimitValuesDouble = new List<double>();
        public List<string> UpperLimitValues = new List<string>();

        /// <summary>
        /// m_Type, m_ResultType, m_SignalPath and m_TimeStamp are not set here, so they stay null
        /// until assigned.
        /// </summary>
        public APxMeasurement()
        {
            m_MeasIndex = 0;
            m_description = "";
            m_MeasureName = "";
            m_XUnits = "";
            m_YLUnits = "";
            m_YRUnits = "";
            // A new measurement counts as not passed until HasPassed is set.
            m_HasPassed = false;
            TestplanReference = new BurnInTypes.TestplanReference();
        }

        public int MeasIndex
        {
            get { return m_MeasIndex; }
            set { m_MeasIndex = value; }
        }
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public string SignalPath
        {
            get { return m_SignalPath; }
            set { m_SignalPath = value; }
        }
        /// <summary>
        /// Measure reads and writes m_MeasureName, the field the copy constructor carries over as
        /// the measure name.
        /// </summary>
        public string Measure
        {
             get { return m_MeasureName; }
             set { m_MeasureName = value; }
        }
        public string ResultType
        {
             get { return m_ResultType; }
             set { m_ResultType = value; }
        }
        public string XUnits
        {
            get { return m_XUnits; }
            set { m_XUnits = value; }
        }
        public string YLUnits
        {
            get { return m_YLUnits; }
            set { m_YLUnits = value; }
        }
        public string YRUnits
        {
            get { return m_YRUnits; }
            set { m_YRUnits = value; }
        }
        public bool HasPassed
        {
            get { return m_HasPassed; }
            set { m_HasPassed = value; }
        }
        public string TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }

        /// <summary>
        /// Returns the stored time stamp text unchanged. If TimeStamp was never set, the field is
        /// null and the call throws NullReferenceException.
        /// </summary>
        public string FormattedString()
        {
            return m_TimeStamp.ToString();
        }
    }



    /// <summary>
    /// Every sweep setting is stored as raw text, so units such as kHz or dBFS stay inside the
    /// strings and nothing here parses them.
    /// </summary>
    [Serializable]
    public class LGTxMeasurement : APxMeasurement
    {
        public string filter;
        public bool attenuation;
        public bool AweightFilter;

        //The following refers to frequency measurements
        //START_FREQ=1.000000kHz STOP_FREQ=20.000000kHz NUMSTEP=42 LOGARITHMIC=X AMPLITUDE=-5.000000dBFS CALIBPHASE = X
        public string startFreq;
        public string stopFreq;
        public string numOfStepFreq;
        public string amplitudeFreq;
        public bool isLogaritmicStepFreq;
        public bool calibPhaseFreq;

        //The following refers to Amplitude measurements
        //START_AMPLITUDE=0.150000V STOP_AMPLITUDE=10.000000V NUMSTEP=3 LOGARITHMIC=X FREQUENCY=1.000000kHz
        public string startAmp;
        public string stopAmp;
        public string numOfStepAmp;
        public string frequencyAmp;
        public bool isLogaritmicStepAmp;

        //The following refers to the Noise Gain  measurement.  
        public string amplitudeNoiseGain;
        public string frequencyNoiseGain;

        /// <summary>
        /// These flags select which Y axis the limit checks use.
        /// </summary>
        public bool checkAxisLeft;
        public bool checkAxisRight;

        //the following are used to build a string with the failed result
        public string firstFailedString;
        /// <summary>
        /// These fields are only stored here; nothing in this class fills them or builds the
        /// failure string.
        /// </summary>
        public double firstFailedIndex;
        public double firstFailedMeas;
        public double firstFailedMeas2;
        public double firstFailedMeas_limH;
        public double firstFailedMeas_limL;


        /// <summary>
        /// The attribute applies to the next field despite the blank line, so
        /// LowerLimitValuesDouble_L is skipped by XML like the other double lists.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]

        public List<double> LowerLimitValuesDouble_L = new List<double>();
        public List<string> LowerLimitValues_L = new List<string>();

        [System.Xml.Serialization.XmlIgnore]
        public List<double> UpperLimitValuesDouble_L = new List<double>();
        public List<string> UpperLimitValues_L = new List<string>();

        [System.Xml.Serialization.XmlIgnore]
        public List<double> LowerLimitValuesDouble_R = new List<double>();
        public List<string> LowerLimitValues_R = new List<string>();

        [System.Xml.Serialization.XmlIgnore]
        public List<double> UpperLimitValuesDouble_R = new List<double>();
        public List<string> UpperLimitValues_R = new List<string>();

        public LGTxMeasurement():base()
        {
        }
        /// <summary>
        /// Copy constructor: the four limit string lists are copied from the source, so clearing
        /// one instance's limits leaves the other's intact. The double limit lists, the value
        /// lists and the subclass fields are not carried over.
        /// </summary>
        public LGTxMeasurement(LGTxMeasurement lGTxMeasurement)
            : base()
        {
            LowerLimitValues_L = new List<string>(lGTxMeasurement.LowerLimitValues_L);
            LowerLimitValues_R = new List<string>(lGTxMeasurement.LowerLimitValues_R);
            UpperLimitValues_L = new List<string>(lGTxMeasurement.UpperLimitValues_L);
            UpperLimitValues_R = new List<string>(lGTxMeasurement.UpperLimitValues_R);

            // Strings are immutable, so copying these references leaves the two instances
            // independent. HasPassed, TestplanReference, ChannelNames and the meter lists are not
            // copied; they keep the fresh defaults from base().
            m_description = lGTxMeasurement.m_description;
            m_MeasIndex = lGTxMeasurement.m_MeasIndex;
            m_MeasureName = lGTxMeasurement.m_MeasureName;
            m_ResultType = lGTxMeasurement.m_ResultType;
            m_SignalPath = lGTxMeasurement.m_SignalPath;
            // Slot and step can be copied here only because the fields are protected; no property
            // exposes them.
            m_Slot = lGTxMeasurement.m_Slot;
            m_Step = lGTxMeasurement.m_Step;
            m_TimeStamp = lGTxMeasurement.m_TimeStamp;
            m_Type = lGTxMeasurement.m_Type;
            m_Xaxis = lGTxMeasurement.m_Xaxis;
            m_Yaxis = lGTxMeasurement.m_Yaxis;
            m_XUnits = lGTxMeasurement.m_XUnits;
            m_YLUnits = lGTxMeasurement.m_YLUnits;
            m_YRUnits = lGTxMeasurement.m_YRUnits;
        }

        /// <summary>
        /// Empties both the double and the string form of every _L and _R limit list, so neither
        /// form keeps stale entries.
        /// </summary>
        public void ClearLimitLists()
        {
            LowerLimitValuesDouble_L.Clear();
            LowerLimitValues_L.Clear();
            UpperLimitValuesDouble_L.Clear();
            UpperLimitValues_L.Clear();

            LowerLimitValuesDouble_R.Clear();
            LowerLimitValues_R.Clear();
            UpperLimitValuesDouble_R.Clear();
            UpperLimitValues_R.Clear();
        }

        /// <summary>
        /// Only the string value lists are cleared; the numeric lists, meter values and
        /// ChannelNames keep their contents. Passing true keeps the X strings, so the same X points
        /// remain while the Y lists are refilled.
        /// </summary>
        public void ClearMeasurementLists(bool keepXValue = false)
        {
            if (!keepXValue)
            {
                XValuesCh1.Clear();
                XValuesCh2.Clear();
            }
            YLValuesCh1.Clear();
            YLValuesCh2.Clear();
            YRValuesCh1.Clear();
            YRValuesCh2.Clear();
        }


    }
}
