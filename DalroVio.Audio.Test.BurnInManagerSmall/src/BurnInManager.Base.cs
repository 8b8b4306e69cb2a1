using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Ini;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// The station state the other parts of the manager share: the rack and its sessions, the run
    /// flags, the configuration read from the station ini file and the events the host form
    /// listens to.
    /// </summary>
    public partial class BurnInManager
    {
        #region Constants
        const string DEFAULT_INI_FILE = "BurnInManager.ini";
        const int DEFAULT_NUM_SHELVES = 8;
        /// <summary>
        /// Longest wait for a DUT's answer after a reset, in milliseconds.
        /// </summary>
        const int SSH_REPLY_TIMEOUT = 10000;
        const int DANTE_PROG_TIMEOUTMS = 120000;
        #endregion

        #region Vars
        protected string m_IniFile;
        protected int NUM_SHELVES = DEFAULT_NUM_SHELVES;
        protected BurnInRack m_BurnInRack;
        protected List<BurnInSession> m_BurnInSessions = new List<BurnInSession>();
        protected int m_LoadedDUTs;
        protected enDUTVoltage m_ActualSupplyVoltageSemirackA = enDUTVoltage.AUTO;
        protected enDUTVoltage m_ActualSupplyVoltageSemirackB = enDUTVoltage.AUTO;

        protected bool m_BurnInRunning;
        protected bool m_DebugBurnInRunning;
        protected bool m_DebugSession;
        protected bool m_BurnInEnded;
        protected bool m_SystemFAIL;
        protected bool m_Paused;
        protected bool m_DiscoveryCheckSerial;
        protected bool pause_interrupt_check;
        protected bool logs_response_matrix_synchronized;
        protected Stopwatch m_StopWatch = new Stopwatch();
        protected System.Threading.Timer m_BurnInDisplayTimer;
        private DateTime m_TimeoutTimerEnd = DateTime.MinValue;

        protected string m_DefaultTestPlan = "";
        protected bool m_UseDefaultTestPlan;
        protected bool m_SkipEmptyShelves;
        protected bool m_SkipSteps;
        protected bool m_blockOnFail;
        protected bool m_AlwaysPASS;
        protected bool m_DontAlternateSemiRacks;
        protected bool areXmlEncrypted;
        protected int m_DelayMeasurement;
        protected int m_DelayPowerDeactivate;
        protected string m_LastRackSessionFile = "";
        protected string m_ConnectionsCounter = "";
        protected string m_LogFile = "";

        protected bool m_DHCPEnabled;
        protected string m_DHCPNetworkInterface = "";
        protected string m_DHCPStartAddress = "";
        protected string m_DHCPEndAddress = "";
        protected string m_DHCPSubnet = "";
        protected string m_DHCPGateway = "";
        protected int m_DHCPLeaseDuration = 15;

        protected StreamWriter LogFileStream;
        protected List<string> httpCompletedMessageListener = new List<string>();
        protected List<string> httpCompletedMessageErrorListener = new List<string>();
        protected bool httpCompleted;
        protected List<string> startInfoMessageListener = new List<string>();

        /// <summary>
        /// The display handler (BurnInDisplayTick) sets it when it has drawn.
        /// </summary>
        public ManualResetEvent manualResetEventUpdateDisplay = new ManualResetEvent(false);
        #endregion

        #region Events
        public event StringMessageEvent OnMessageEvent;
        public event EventHandler BurnInDisplayTick;
        public event SessionExecutionEvent OnSessionExecutionEvent;
        public event EventHandler BurnInCompleted;
        public event EventHandler SemaphoreStatusChanged;
        #endregion

        #region Properties
        public BurnInSession ActiveSession { get { return m_ActiveSession; } }
        public List<BurnInSession> BurnInSessions { get { return m_BurnInSessions; } }
        public BurnInRack BurnInRack { get { return m_BurnInRack; } }
        public int LoadedDUTs { get { return m_LoadedDUTs; } }
        public MeasurementTypes MeasTypes { get; set; }
        public BurnInSystemInfo SessionDevicesinfo { get; set; }
        public RackConnectionsCounter ConnectionsCounter { get; set; }
        public enSessionStatus SemaphoreStatus { get; protected set; }

        public string BurnInSystemType { get; set; }
        public string BurnInSystemSite { get; set; }
        public string OperatorCode { get; set; }
        public string TestPlanPath { get; set; }
        public string DUTSessionLogPath { get; set; }
        public string DBInputFolder { get; set; }
        public DateTime StartTimeStamp { get; set; }
        public string LastPF { get; set; }
        public bool BurnInLoop { get; set; }
        public bool DontAlternateShelves { get; set; }
        public int ForceSequentialPhase { get; set; }
        public int RecoveryFromLastSessionSlotPass { get; set; }

        public bool AlwaysPASS
        {
            get { return m_AlwaysPASS; }
            set { m_AlwaysPASS = value; }
        }

        public bool DontAlternateSemiRacks
        {
            get { return m_DontAlternateSemiRacks; }
            set { m_DontAlternateSemiRacks = value; }
        }

        private bool TimeoutTimerElapsed
        {
            get { return DateTime.Now >= m_TimeoutTimerEnd; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// ForcedIniFile names the station ini file; empty means BurnInManager.ini beside the
        /// program. The configuration is read, the rack built with the configured shelves and the
        /// saved connections counter reloaded.
        /// </summary>
        public BurnInManager(string ForcedIniFile)
        {
            m_IniFile = string.IsNullOrEmpty(ForcedIniFile) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEFAULT_INI_FILE) : ForcedIniFile;
            SessionDevicesinfo = new BurnInSystemInfo();
            LastPF = "";
            ReadConfiguration();
            m_BurnInRack = new BurnInRack(NUM_SHELVES);
            ConnectionsCounter = LoadConnectionsCounter();
            if (m_LogFile != "")
                LogFileStream = new StreamWriter(m_LogFile, true);
            InitializeBurnInVariables();
        }
        #endregion

        #region Managers and configuration
        public virtual void ConnectManagers()
        {
            if (m_AmpPTECommunicationManager == null)
                m_AmpPTECommunicationManager = new AmpPTECommunicationManager();
        }

        public virtual void DisconnectManagers()
        {
            m_AmpPTECommunicationManager = null;
        }

        public virtual Boolean AllManagersRunning()
        {
            return m_AmpPTECommunicationManager != null;
        }

        /// <summary>
        /// Reads the station settings: [System] identity and shelves, [Paths] folders and files,
        /// [SW Config] run options. Flags are on only for "1"; a missing value keeps the default.
        /// </summary>
        protected virtual void ReadConfiguration()
        {
            IniFile ini = new IniFile(m_IniFile);
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;

            BurnInSystemType = ReadString(ini, "System", "Type", "CFP");
            BurnInSystemSite = ReadString(ini, "System", "Site", "PRIVOMEX");
            OperatorCode = ini.IniReadValue("System", "Operator");
            SessionDevicesinfo.SystemName = ini.IniReadValue("System", "Name");
            SessionDevicesinfo.SystemSite = BurnInSystemSite;
            SessionDevicesinfo.SystemType = BurnInSystemType;
            NUM_SHELVES = ReadInt(ini, "System", "Num Shelves", DEFAULT_NUM_SHELVES);
            if (NUM_SHELVES > MAX_SHELVES)
                NUM_SHELVES = DEFAULT_NUM_SHELVES;

            TestPlanPath = ReadFolder(ini, "TestPlan Path", Path.Combine(baseDir, "TestPlans"));
            DUTSessionLogPath = ReadFolder(ini, "Session Log Path", Path.Combine(baseDir, "Logs"));
            DBInputFolder = ReadFolder(ini, "DB Input Folder", Path.Combine(baseDir, "DBInput"));
            m_LastRackSessionFile = ReadString(ini, "Paths", "Last Rack Session File", Path.Combine(baseDir, "LastRackSession.xml"));
            m_ConnectionsCounter = ReadString(ini, "Paths", "Connections Counter File", Path.Combine(baseDir, "RackConnectionsCounter.xml"));
            m_LogFile = ini.IniReadValue("Paths", "Log File");

            m_DefaultTestPlan = ini.IniReadValue("SW Config", "Default Testplan");
            m_UseDefaultTestPlan = ini.IniReadValue("SW Config", "Use Default Testplan") == "1";
            m_SkipEmptyShelves = ini.IniReadValue("SW Config", "Skip Empty Shelves") == "1";
            m_SkipSteps = ini.IniReadValue("SW Config", "Skip Steps") == "1";
            m_blockOnFail = ini.IniReadValue("SW Config", "Block On Fail") == "1";
            m_AlwaysPASS = ini.IniReadValue("SW Config", "Always PASS") == "1";
            DontAlternateShelves = ini.IniReadValue("SW Config", "Dont Alternate Shelves") == "1";
            m_DontAlternateSemiRacks = ini.IniReadValue("SW Config", "Dont Alternate SemiRacks") == "1";
            BurnInLoop = ini.IniReadValue("SW Config", "BurnIn Loop") == "1";
            areXmlEncrypted = ini.IniReadValue("SW Config", "Xml Encrypted") == "1";
            ForceSequentialPhase = ReadInt(ini, "SW Config", "Force Sequential Phase", 0);
            RecoveryFromLastSessionSlotPass = ReadInt(ini, "SW Config", "Recovery From Last Session Slot Pass", 0);
            m_DelayMeasurement = ReadInt(ini, "SW Config", "Delay Measurement", 0);
            m_DelayPowerDeactivate = ReadInt(ini, "SW Config", "Delay Power Deactivate", 0);
        }

        /// <summary>
        /// Writes back every setting ReadConfiguration reads.
        /// </summary>
        public virtual void WriteConfiguration()
        {
            IniFile ini = new IniFile(m_IniFile);
            ini.IniWriteValue("System", "Type", BurnInSystemType);
            ini.IniWriteValue("System", "Site", BurnInSystemSite);
            ini.IniWriteValue("System", "Operator", OperatorCode);
            ini.IniWriteValue("System", "Name", SessionDevicesinfo.SystemName);
            ini.IniWriteValue("System", "Num Shelves", NUM_SHELVES.ToString());
            ini.IniWriteValue("Paths", "TestPlan Path", TestPlanPath);
            ini.IniWriteValue("Paths", "Session Log Path", DUTSessionLogPath);
            ini.IniWriteValue("Paths", "DB Input Folder", DBInputFolder);
            ini.IniWriteValue("Paths", "Last Rack Session File", m_LastRackSessionFile);
            ini.IniWriteValue("Paths", "Connections Counter File", m_ConnectionsCounter);
            ini.IniWriteValue("Paths", "Log File", m_LogFile);
            ini.IniWriteValue("SW Config", "Default Testplan", m_DefaultTestPlan);
            ini.IniWriteValue("SW Config", "Use Default Testplan", m_UseDefaultTestPlan ? "1" : "0");
            ini.IniWriteValue("SW Config", "Skip Empty Shelves", m_SkipEmptyShelves ? "1" : "0");
            ini.IniWriteValue("SW Config", "Skip Steps", m_SkipSteps ? "1" : "0");
            ini.IniWriteValue("SW Config", "Block On Fail", m_blockOnFail ? "1" : "0");
            ini.IniWriteValue("SW Config", "Always PASS", m_AlwaysPASS ? "1" : "0");
            ini.IniWriteValue("SW Config", "Dont Alternate Shelves", DontAlternateShelves ? "1" : "0");
            ini.IniWriteValue("SW Config", "Dont Alternate SemiRacks", m_DontAlternateSemiRacks ? "1" : "0");
            ini.IniWriteValue("SW Config", "BurnIn Loop", BurnInLoop ? "1" : "0");
            ini.IniWriteValue("SW Config", "Xml Encrypted", areXmlEncrypted ? "1" : "0");
            ini.IniWriteValue("SW Config", "Force Sequential Phase", ForceSequentialPhase.ToString());
            ini.IniWriteValue("SW Config", "Recovery From Last Session Slot Pass", RecoveryFromLastSessionSlotPass.ToString());
            ini.IniWriteValue("SW Config", "Delay Measurement", m_DelayMeasurement.ToString());
            ini.IniWriteValue("SW Config", "Delay Power Deactivate", m_DelayPowerDeactivate.ToString());
        }

        private static string ReadString(IniFile ini, string Section, string Key, string Default)
        {
            string value = ini.IniReadValue(Section, Key);
            return (value != "") ? value : Default;
        }

        private static int ReadInt(IniFile ini, string Section, string Key, int Default)
        {
            int value;
            if (int.TryParse(ini.IniReadValue(Section, Key), out value) && value > 0)
                return value;
            return Default;
        }

        /// <summary>
        /// A folder from [Paths], ending with a separator because file names are appended to it.
        /// </summary>
        private static string ReadFolder(IniFile ini, string Key, string Default)
        {
            string folder = ReadString(ini, "Paths", Key, Default);
            if (!folder.EndsWith("\\") && !folder.EndsWith("/"))
                folder += Path.DirectorySeparatorChar;
            return folder;
        }

        /// <summary>
        /// The counters saved by ConnectionsCount, or zeroed counters when there is no readable
        /// file yet.
        /// </summary>
        private RackConnectionsCounter LoadConnectionsCounter()
        {
            try
            {
                if (File.Exists(m_ConnectionsCounter))
                {
                    XmlSerializer x = new XmlSerializer(typeof(RackConnectionsCounter));
                    using (FileStream fs = new FileStream(m_ConnectionsCounter, FileMode.Open, FileAccess.Read, FileShare.Read))
                        return (RackConnectionsCounter)x.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                DisplayMessage("Connections counter file unreadable, counting from zero: " + ex.Message);
            }
            return new RackConnectionsCounter();
        }
        #endregion

        #region Run state
        /// <summary>
        /// Back to the idle state after a run: nothing running or paused, and both semiracks free
        /// to take the supply voltage of the next DUTs loaded.
        /// </summary>
        protected void InitializeBurnInVariables()
        {
            m_BurnInRunning = false;
            m_DebugBurnInRunning = false;
            m_DebugSession = false;
            m_Paused = false;
            pause_interrupt_check = false;
            m_ActualSupplyVoltageSemirackA = enDUTVoltage.AUTO;
            m_ActualSupplyVoltageSemirackB = enDUTVoltage.AUTO;
        }

        /// <summary>
        /// Called every second while a burn-in runs, so elapsed times and delays are redrawn.
        /// </summary>
        private void BurnInDisplayTimerCallback(object state)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// Starts the timeout that TimeoutTimerElapsed reports.
        /// </summary>
        private void SetTimeoutTimer(int TimeoutMs)
        {
            m_TimeoutTimerEnd = DateTime.Now.AddMilliseconds(TimeoutMs);
        }

        /// <summary>
        /// Sets the rack's status light and tells the host.
        /// </summary>
        protected void ShowSemaphoreStatus(enSessionStatus Status)
        {
            SemaphoreStatus = Status;
            if (SemaphoreStatusChanged != null)
                SemaphoreStatusChanged(this, new EventArgs());
        }

        /// <summary>
        /// End of burn-in: the status light shows how the last session ended and the buzzer calls
        /// the operator, once for PASS and three times otherwise.
        /// </summary>
        protected void BuzzerEndBurnInFunct(enSessionStatus Status)
        {
            ShowSemaphoreStatus(Status);
            int beeps = (Status == enSessionStatus.PASS) ? 1 : 3;
            for (int i = 0; i < beeps; i++)
                Console.Beep();
        }
        #endregion

        #region Dante
        /// <summary>
        /// Dante steps need a Dante controller, which this station does not have (the operations
        /// TestPlanSmall offers hold no Dante step): the step fails and says why.
        /// </summary>
        private bool DanteStepNotAvailable(BurnInSession S, string Operation)
        {
            string msg = Operation + " error: no Dante controller on this station";
            S.ActiveStep.IRISFailureDescription = msg;
            m_ActiveSession.ActionDetail = msg;
            DisplayMessage(msg);
            return false;
        }

        private bool DoDanteName(BurnInSession S, bool CheckOnly)
        {
            return DanteStepNotAvailable(S, "Dante Name");
        }

        private bool DoDanteRouting(BurnInSession S)
        {
            return DanteStepNotAvailable(S, "Dante Routing");
        }

        private bool DoDanteProgramming(BurnInSession S, int TimeoutMs)
        {
            return DanteStepNotAvailable(S, "Dante Programming");
        }
        #endregion
    }
}
