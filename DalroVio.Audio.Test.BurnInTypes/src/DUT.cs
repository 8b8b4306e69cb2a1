/*
 * Holds the data that describes one device under test and the small value types stored with its
 * test results. DUT is a plain set of get/set properties over backing fields, and every string
 * field starts as an empty string. Only ProcessedSerialNumber derives a value, LiteCopy copies a
 * subset of identity fields, and Clone makes a shallow copy. TestplanReference packs four integers
 * into "slot/step/loop/measure" text for both string and XML use. TimeStamp wraps a DateTime and
 * writes it in one fixed pattern, and the enums give the DUT type, supply voltage and family.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DalroVio.Audio.Test.BurnInTypes {

    /// <summary>
    /// Group of informations about the 
    /// Device Under Test. 
    /// The ultimate purpose of DUT objects is services
    /// Services enables tests
    /// </summary>
    [Serializable]
    public class DUT
    {
        #region FIELDS

        /// <summary>
        /// No initializer, so a new DUT has DUTType equal to the enum's first member, PF, until a
        /// caller sets it.
        /// </summary>
        private enDUTType m_DUTType;
        private bool m_EnterMAC;
        private bool m_EnterOemSn;
        private bool m_EnterMPN;
        private bool m_CheckDuplicates;
        private bool m_CheckMACDuplicates;
        /// <summary>
        /// The explicit false is the same as the default; the other bool flags and all the int
        /// counts likewise start at false and 0.
        /// </summary>
        private bool m_isLorvolin = false;
        private int m_Watt8OhmPerChannel;
        private enDUTVoltage m_PowerSupply;
        private enDUTFamily m_Family;
        private int m_NumRS485;
        private int m_NumAnalogIn;
        private int m_NumAESIn;
        private int m_NumEthernetFront;
        private int m_NumAESOPFront;
        private int m_NumEthernetRear;
        private int m_NumAESOPRear;
        private int m_NumOutputs;
        private int m_NumOutputs2Matrix;
        private bool m_ReportLabelsEnabled;
        private bool m_ReportCertificateEnabled;
        private bool m_PackingListEnabled;
        private double m_DUTAudioAttenuationdB;
        private bool m_NeedSeparateHVTest;
        private bool m_NeedRoutingCheck;

        private int m_DiscardedDut;
        private bool m_DuplicatedDut;
        private bool m_StopSessionIfFailed;
        private bool m_StopRequested;
        #endregion


        #region CONSTRUCTOR
        /// <summary>
        /// The string fields already start as empty through their initializers. QRCode is an
        /// auto-property with no initializer, so it would stay null if this constructor did not
        /// assign the default.
        /// </summary>
        public DUT()
        {
            this.m_PF = "";
            this.m_SerialNumber = "";
            this.QRCode = "http://www.amplifier-vendor.example";  // default QR Code
        }

        /// <summary>
        /// PF and Serial are stored exactly as passed. A null Serial makes ProcessedSerialNumber
        /// throw a NullReferenceException when it calls Contains.
        /// </summary>
        public DUT(string PF, string Serial)
        {
            this.m_PF = PF;
            this.m_SerialNumber = Serial;
            this.QRCode = "http://www.amplifier-vendor.example";  // default QR Code
        }
        #endregion

        
        #region PROPERTIES

        public enDUTType DUTType
        {
            get { return m_DUTType; }
            set { m_DUTType = value; }
        }

        public string PF
        {
            get
            {
                return m_PF;
            }
            set
            {
                m_PF = value;
            }
        }

        /// <summary>
        /// The public name WorkInstruction reads and writes the field m_WIST.
        /// </summary>
        public string WorkInstruction
        {
            get
            {
                return m_WIST;
            }
            set
            {
                m_WIST = value;
            }
        }

        
        public string SerialNumber
        {
            get
            {
                return m_SerialNumber;
            }
            set
            {
                m_SerialNumber = value;
            }
        }

        public string OEMSerialNumber
        {
            get
            {
                return m_OEMSerialNumber;
            }
            set
            {
                m_OEMSerialNumber = value;
            }
        }
        /// <summary>
        /// The backing field is protected rather than private, so derived classes can read and
        /// write it without going through this property.
        /// </summary>
        public string BoxFinalDestination
        {
            get
            {
                return m_boxFinalDestination;
            }
            set
            {
                m_boxFinalDestination = value;
            }
        }
        public string ManufacturerSerialNumber
        {
            get
            {
                return m_ManufacturerSerialNumber;
            }
            set
            {
                m_ManufacturerSerialNumber = value;
            }
        }
        public string EANCode
        {
            get
            {
                return m_EANCode;
            }
            set
            {
                m_EANCode = value;
            }
        }
        public string MPN
        {
            get
            {
                return m_MPN;
            }
            set
            {
                m_MPN = value;
            }
        }

        public bool EnterMAC
        { 
            get
            {
                return m_EnterMAC;
            }
            set
            {
                m_EnterMAC = value;
            }
        }

        public bool EnterOemSn
        {
            get
            {
                return m_EnterOemSn;
            }
            set
            {
                m_EnterOemSn = value;
            }
        }
        
        public bool IsLorvolin
        {
            get
            {
                return m_isLorvolin;
            }
            set
            {
                m_isLorvolin = value;
            }
        }
        public bool EnterMPN
        {
            get
            {
                return m_EnterMPN;
            }
            set
            {
                m_EnterMPN = value;
            }
        }

        public bool CheckDuplicates 
        { 
            get
            {
                return m_CheckDuplicates;
            }
            set
            {
                m_CheckDuplicates = value;
            }
        }

        public bool CheckMACDuplicates
        {
            get
            {
                return m_CheckMACDuplicates;
            }
            set
            {
                m_CheckMACDuplicates = value;
            }
        }
        /// <summary>
        /// Stored as an int, unlike the bool DuplicatedDut next to it; this class gives it no
        /// meaning beyond storage.
        /// </summary>
        public int DiscardedDut
        {
            get
            {
                return m_DiscardedDut;
            }
            set
            {
                m_DiscardedDut = value;
            }
        }

        public bool DuplicatedDut
        {
            get
            {
                return m_DuplicatedDut;
            }
            set
            {
                m_DuplicatedDut = value;
            }
        }

        public bool StopSessionIfFailed
        {
            get
            {
                return m_StopSessionIfFailed;
            }
            set
            {
                m_StopSessionIfFailed = value;
            }
        }
        public bool StopRequested
        {
            get
            {
                return m_StopRequested;
            }
            set
            {
                m_StopRequested = value;
            }
        }
        

        public string UPCCode
        {
            get
            {
                return m_UPCCode;
            }
            set
            {
                m_UPCCode = value;
            }
        }

        // nested DSP has format: XXXXXXXXXX[YYYYY]
        // XXXXXXXXXX -> serial number
        // YYYYY -> serial nested
        public string ProcessedSerialNumber
        {
            get
            {
                // Only serials that contain '[' are changed; any other serial, whatever its
                // length, is returned exactly as stored.
                if (m_SerialNumber.Contains("["))
                {
                    // Split('[') always returns at least one element, so sn[0] is the text before
                    // the first '['. If the serial starts with '[', sn[0] is empty and the result
                    // is an empty string.
                    string[] sn = m_SerialNumber.Split('[');

                    if (sn.Length > 0)
                    {
                        // Any ']' that appears before the first '[' is removed. The nested part
                        // after '[' is dropped completely.
                        string newSn = sn[0].Replace("]", "");
                        // Characters are removed from the front until six are left, so the result
                        // keeps the last six characters of the prefix. For example
                        // "AB12345678[00042]" gives the prefix "AB12345678", which becomes
                        // "345678". A shorter prefix passes through unchanged, so "1234[9]" gives
                        // "1234".
                        while (newSn.Length > 6)
                            newSn = newSn.Remove(0, 1);

                        return newSn;
                    }
                    else
                    {
                        return m_SerialNumber;
                    }
                }
                else
                    return m_SerialNumber;

            }

        }

        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public string DiscoveryPrefix
        {
            get { return m_DiscoveryPrefix; }
            set { m_DiscoveryPrefix = value; }
        }

        
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public enDUTFamily Family
        {
            get
            {
                return m_Family;
            }
            set
            {
                m_Family = value;
            }
        } 

        public int Watt8OhmPerChannel
        {
            get
            {
                return m_Watt8OhmPerChannel;
            }
            set
            {
                m_Watt8OhmPerChannel = value;
            }
        }

        public enDUTVoltage PowerSupply 
        {
            get
            {
                return m_PowerSupply;
            }
            set
            {
                m_PowerSupply = value;
            }
        }

        public int NumRs485
        {
            get
            {
                return m_NumRS485;
            }
            set
            {
                m_NumRS485 = value;
            }
        }
        public int NumAnalogIn
        {
            get
            {
                return m_NumAnalogIn;
            }
            set
            {
                m_NumAnalogIn = value;
            }
        }

        public int NumAESIn
        {
            get
            {
                return m_NumAESIn;
            }
            set
            {
                m_NumAESIn = value;
            }
        }

        public int NumEthernetFront
        {
            get
            {
                return m_NumEthernetFront;
            }
            set
            {
                m_NumEthernetFront = value;
            }
        }

        public int NumAESOPFront
        {
            get
            {
                return m_NumAESOPFront;
            }
            set
            {
                m_NumAESOPFront = value;
            }
        }

        public int NumEthernetRear
        {
            get
            {
                return m_NumEthernetRear;
            }
            set
            {
                m_NumEthernetRear = value;
            }
        }

        public int NumAESOPRear
        {
            get
            {
                return m_NumAESOPRear;
            }
            set
            {
                m_NumAESOPRear = value;
            }
        }

        public int NumOutputs
        {
            get
            {
                return m_NumOutputs;
            }
            set
            {
                m_NumOutputs = value;
            }
        }
        public int NumOutputs2Matrix
		{
            get
            {
                return m_NumOutputs2Matrix;
            }
            set
            {
                m_NumOutputs2Matrix = value;
            }
        }

        /// <summary>
        /// The MAC setters store any text without checking its format. The fields start empty, so
        /// an unset address reads back as "" and not null.
        /// </summary>
        public string MAC_Address
        {
            get { return m_MACAddress; }
            set { m_MACAddress = value; }
        }

        public string Dante_MAC_Address
        {
            get { return m_DanteMACAddress; }
            set { m_DanteMACAddress = value; }
        }

        public string Garsalin_MAC_Address
        {
            get { return m_GarsalinMACAddress; }
            set { m_GarsalinMACAddress = value; }
        }

        public string WiFi_MAC_Address
        {
            get { return m_WiFiMACAddress; }
            set { m_WiFiMACAddress = value; }
        }
        public string Custom_MAC_Prefix
        {
            get { return m_customMACprefix; }
            set { m_customMACprefix = value; }
        }

        public string ReportLabels
        {
            get
            {
                return m_ReportLabels;
            }
            set
            {
                m_ReportLabels = value;
            }
        }
        public string ReportCertificate
        {
            get
            {
                return m_ReportCertificate;
            }
            set
            {
                m_ReportCertificate = value;
            }
        }
        public string PackingList
        {
            get
            {
                return m_PackingList;
            }
            set
            {
                m_PackingList = value;
            }
        }

        public bool ReportLabelsEnabled
        {
            get
            {
                return m_ReportLabelsEnabled;
            }
            set
            {
                m_ReportLabelsEnabled = value;
            }
        }
        public bool ReportCertificateEnabled
        {
            get
            {
                return m_ReportCertificateEnabled;
            }
            set
            {
                m_ReportCertificateEnabled = value;
            }
        }
        public bool PackingListEnabled
        {
            get
            {
                return m_PackingListEnabled;
            }
            set
            {
                m_PackingListEnabled = value;
            }
        }

        // for DUTs with packing list
        public List<string> SubpartSerials = new List<string>();

        /// <summary>
        /// The only auto-property in the class. Its value is assigned in each constructor instead
        /// of in the private members region.
        /// </summary>
        public string QRCode { get; set; } // inside the packinglist

        // for BT Speaker boxing automatic label generator
        public List<string> BoxingPartNumbers = new List<string>();   
        public List<string> BoxingSerialNumbers = new List<string>(); 

        private List<string> FirmwareVersion = new List<string>();

        /// <summary>
        /// Defaults to "K20" from its field initializer; it is the only string property that does
        /// not start empty.
        /// </summary>
        public string VIComputationMode
        {
            get
            {
                return m_VIComputationMode;
            }
            set
            {
                m_VIComputationMode = value;
            }
        }

		/// <summary>
		/// Starts at 0.0 because the field has no initializer.
		/// </summary>
		public double DUTAudioAttenuationdB 
		{
            get
            {
                return m_DUTAudioAttenuationdB;
            }
            set
            {
                m_DUTAudioAttenuationdB = value;
            }
        }


        
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        public string Manufacturer
        {
            get { return m_Manufacturer; }
            set { m_Manufacturer = value; }
        }

        public bool NeedSeparateHVTest
        {
            get
            {
                return m_NeedSeparateHVTest;
            }
            set
            {
                m_NeedSeparateHVTest = value;
            }
        }


        public bool NeedRoutingCheck
        {
            get
            {
                return m_NeedRoutingCheck;
            }
            set
            {
                m_NeedRoutingCheck = value;
            }
        }

        public string RoutingSelected
        {
            get
            {
                return m_RoutingSelected;
            }
            set
            {
                m_RoutingSelected = value;
            }
        }

        #endregion // properties


        #region PRIVATE DATA MEMBERS


        private string m_Name = "";
        private string m_PF = "";
        private string m_SerialNumber = "";
        private string m_OEMSerialNumber = "";
        private string m_ManufacturerSerialNumber = "";
        private string m_EANCode = "";
        private string m_UPCCode = "";
        private string m_MPN = "";
        private string m_Description = "";
        private string m_DiscoveryPrefix = "";
        private string m_MACAddress = "";
        private string m_GarsalinMACAddress = "";
        private string m_DanteMACAddress = "";
        private string m_WiFiMACAddress = "";
        private string m_customMACprefix = "";
        private string m_ReportLabels = "";
        private string m_ReportCertificate = "";
        private string m_PackingList = "";
        private string m_VIComputationMode = "K20";
        private string m_Notes = "";
        private string m_Manufacturer = "";
        private string m_RoutingSelected = "";
        private string m_WIST = "";
        /// <summary>
        /// Protected, unlike the other backing fields, so subclasses can use it directly.
        /// </summary>
        protected string m_boxFinalDestination = "";
        #endregion

        #region METHODS

        /// <summary>
        /// Copies only PF, SerialNumber, OEMSerialNumber, MPN, Name, Description, Family and
        /// RoutingSelected into this instance. The report paths, MAC addresses, flags, port counts
        /// and lists keep their current values. A null objToCopy throws a NullReferenceException
        /// when its first property is read.
        /// </summary>
        public void LiteCopy(DUT objToCopy)
        {
            // copy all except paths
            this.PF = objToCopy.PF;
            this.SerialNumber = objToCopy.SerialNumber;
            this.OEMSerialNumber = objToCopy.OEMSerialNumber;
            this.MPN = objToCopy.MPN;
            this.Name = objToCopy.Name;
            this.Description = objToCopy.Description;
            this.Family = objToCopy.Family;
            this.PF = objToCopy.PF;
            this.RoutingSelected = objToCopy.RoutingSelected;
        }
   
        /// <summary>
        /// MemberwiseClone copies every field value. Strings are immutable, so assigning a new
        /// string on the clone leaves the original unchanged, but the List fields still point to
        /// the same objects in both instances.
        /// </summary>
        public DUT Clone()
        {
            // it's a shallow copy
            try
            {
                return (DUT)this.MemberwiseClone();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message, not
                // the original exception type.
                throw new Exception(ex.Message);
            }
        }
        #endregion

    }

    [Serializable]
    public class TestplanReference : IXmlSerializable
    {
        #region Constructor
        /// <summary>
        /// Because the class implements IXmlSerializable, XmlSerializer calls ReadXml and WriteXml,
        /// and the four fields travel together as a single text value instead of as separate
        /// elements.
        /// </summary>
        [XmlIgnoreAttribute()]
        public int Slot;
        [XmlIgnoreAttribute()]
        public int Step;
        [XmlIgnoreAttribute()]
        public int Loop;
        [XmlIgnoreAttribute()]
        public int Measure;

        /// <summary>
        /// The defaults are Slot -1, Step -1, Loop 0 and Measure 0, so an unset reference prints as
        /// "-1/-1/0/0".
        /// </summary>
        public TestplanReference()
        {
            this.Slot = -1;
            this.Step = -1;
            this.Loop = 0;
            this.Measure = 0;
        }

        public TestplanReference(int Sl, int St, int Lp, int Ms)
        {
            this.Slot = Sl;
            this.Step = St;
            this.Loop = Lp;
            this.Measure = Ms;
        }
        #endregion

        /// <summary>
        /// Builds the same text that WriteXml writes, so its output can be read back by FromString
        /// or ReadXml. For example (2, 5, 0, 1) becomes "2/5/0/1".
        /// </summary>
        public string AsString()
        {
            string sRes = "";
            sRes = this.Slot.ToString() + "/" + this.Step.ToString() + "/" 
                + this.Loop.ToString() + "/" + this.Measure.ToString();
            return sRes;
        }

        /// <summary>
        /// Expects at least four '/'-separated parts; with fewer, indexing throws
        /// IndexOutOfRangeException, and any extra parts are ignored. int.TryParse sets its out
        /// value to 0 when parsing fails, so "3/x/1/2" gives Slot 3, Step 0, Loop 1, Measure 2. A
        /// null argument throws when Split is called.
        /// </summary>
        public void FromString(string fields)
        {
            string[] sRefs = fields.Split('/');
            int.TryParse(sRefs[0], out this.Slot);
            int.TryParse(sRefs[1], out this.Step);
            int.TryParse(sRefs[2], out this.Loop);
            int.TryParse(sRefs[3], out this.Measure);
        }

        #region IXMLSerializable implementing functions

        /// <summary>
        /// Returning null means no schema is supplied, which is the usual IXmlSerializable return
        /// for this method.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }
        /// <summary>
        /// MoveToContent moves the reader onto the element. ReadElementContentAsString then reads
        /// its text and moves past the end tag, so the next sibling is ready for the caller. The
        /// text is split and parsed with the same rules as FromString.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            string[] sRefs = reader.ReadElementContentAsString().Split('/');
            int.TryParse(sRefs[0], out this.Slot);
            int.TryParse(sRefs[1], out this.Step);
            int.TryParse(sRefs[2], out this.Loop);
            int.TryParse(sRefs[3], out this.Measure);

        }
        /// <summary>
        /// Writes only the text content. The enclosing element is written by the XmlSerializer that
        /// calls this method.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            string sRes = "";
            sRes = this.Slot.ToString() + "/" + this.Step.ToString() + "/" 
                    + this.Loop.ToString() + "/" + this.Measure.ToString();
            writer.WriteString(sRes);
        }

        #endregion
    }

    public class TimeStamp : IXmlSerializable
    {
        /// <summary>
        /// In a custom format string, '/' and ':' are replaced by the date and time separators of
        /// the current culture, so the written text depends on the culture of the machine that
        /// writes it.
        /// </summary>
        public static string TestPlanDateTimeFormat
        {
            get
            {
                return "yyyy/MM/dd HH:mm:ss";
            }
        }
        #region FIELD
        /// <summary>
        /// The initializer sets the value before any constructor body runs, and each constructor
        /// then assigns the value again.
        /// </summary>
        protected DateTime m_DateTime = DateTime.Now;
        #endregion
        #region CONSTRUCTOR
        public TimeStamp()
        {
            m_DateTime = DateTime.Now;
        }
        public TimeStamp(DateTime T)
        {
            this.m_DateTime = T;
        }
        /// <summary>
        /// The AM/PM check is a case-sensitive substring test. Text that contains "AM" or "PM" is
        /// parsed as en-US with the month first; all other text is parsed as it-IT with the day
        /// first.
        /// </summary>
        public TimeStamp(string FormattedDate)
        {
            m_DateTime = DateTime.Now;
            DateTime settingTime = new DateTime();
            var myCInfo = new System.Globalization.CultureInfo("en-US");
            var myCInfo2 = new System.Globalization.CultureInfo("it-IT");
            if (FormattedDate.Contains("AM") || FormattedDate.Contains("PM"))
                DateTime.TryParse(FormattedDate, myCInfo, System.Globalization.DateTimeStyles.None, out settingTime);
            else
                DateTime.TryParse(FormattedDate, myCInfo2, System.Globalization.DateTimeStyles.None, out settingTime);
            // When TryParse fails it sets settingTime to DateTime.MinValue, which replaces the
            // DateTime.Now set earlier, so text that cannot be parsed produces MinValue and not
            // the current time.
            m_DateTime = settingTime;
        }
        #endregion

        #region IXMLSerializable implementing functions
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }
        /// <summary>
        /// Parses with the current culture, not the fixed cultures used by the string constructor.
        /// Text that cannot be parsed leaves m_DateTime at DateTime.MinValue. Text written by
        /// WriteXml reads back reliably only when the reading and writing cultures use the same
        /// separators and field order.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            DateTime.TryParse(reader.ReadElementContentAsString(), out this.m_DateTime);
        }
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(this.m_DateTime.ToString(TestPlanDateTimeFormat));
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Returns the same text that WriteXml writes for this value.
        /// </summary>
        public string FormattedString()
        {
            return this.m_DateTime.ToString(TestPlanDateTimeFormat);
        }

        /// <summary>
        /// Computes this time minus StartTime, so the result is positive when StartTime is earlier;
        /// two stamps 90 seconds apart give 90.0. The DateTime Kind of the two values is not
        /// compared, and a null StartTime throws a NullReferenceException.
        /// </summary>
        public double DifferenceSeconds(TimeStamp StartTime)
        {
            return this.m_DateTime.Subtract(StartTime.m_DateTime).TotalSeconds;
        }
        #endregion
    }

    /// <summary>
    /// PF is the first member, so it is the value an uninitialized DUTType field holds.
    /// </summary>
    public enum enDUTType //!< the type of DUT
    {
        PF,
        SMC,
        DIGITALAMP,
        Boxed
    };

    /// <summary>
    /// VAC_NONE is the first member, so it is the value a new DUT's PowerSupply has until it is
    /// set.
    /// </summary>
    public enum enDUTVoltage //!< the value of DUT's main voltage
    {
        VAC_NONE, VAC_115, VAC_240, VAC_115_240, AUTO
    };


    public enum enDUTFamily //!< the family of the DUT. used for service selection
    {
        K_SERIES, M_SERIES, OTTOCANALIHGT, X_SERIES, LITEMOD, MINIMOD, DEVA, DCELL,
        DIGIMOD, DIGIMODPFC, IPALMOD, MDRIVE, MFORCE, OTTOCANALISTD, QUATTROCANALI,
        QUATTROCANALIDSP, DUECANALI, DUECANALIDSP, T_SERIES, TTM_SERIES, LOTO, MEZZO,
        UNICA, DSP4, DSPLITE, DSPD, TRACEBOX, POWERLAC, UCB, SMARTVIEWER, WFS, MOVER, WMD, DAILYHV,
        Merlino, FP20005, FP10000Q, FP14000, NCORE2000, NCORE2000_Cinema, NCORE4000, NCORE4000_Cinema,
        FAT2, FAT2B, ABRAMUSFALCONE, PACIFICEUROPE, DMZ_LibrettoII, DMZ_LibrettoIII, DMZ_Gazebo, DMZ_Vienna2, DMZ_Sophia
    }
}
