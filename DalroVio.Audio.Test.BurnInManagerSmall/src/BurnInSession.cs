/*
 * Holds the state of one burn-in run of a device on a rack shelf and saves it as XML. A session is
 * built from a shelf, a device and a test plan. InitializeSession then sets its identity and
 * derives the base file names; until those names exist, SaveSessionLog writes nothing. NextSlot or
 * NextSlotLoop and NextStep move the slot and step indexes, which ActiveSlot, ActiveStep and every
 * appended message read. The stopwatch plus the loop offset give the elapsed time, which
 * StopStopWatch stores for the looped end check and the saved log. BurnInSystemInfo and
 * InstrumentInfo are plain data carried with it.
 */
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.TestPlanSmall;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Xml;
using DalroVio.Audio.Test.BurnInManagerSmall;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
	/// <summary>
	/// XmlSerializer writes the public read/write properties and public fields that are not marked
	/// XmlIgnore; the protected fields reach the file only through those properties.
	/// </summary>
	[Serializable]
	public class BurnInSession
	{
		/// <summary>
		/// A new GUID per instance. InitializeSession replaces it, and the SessionID setter
		/// replaces it when a file is loaded.
		/// </summary>
		protected Guid m_SessionID = Guid.NewGuid();
		protected string m_ArmoniaSoftwareVersion;
		protected string m_CFPSystemType = "CFP";
		protected string m_SystemSite = "PRIVOMEX";
		protected string m_CFPSoftwareVersion = "";
		protected string m_BaseFileName = "";
		/// <summary>
		/// Both timestamped names stay empty until InitializeSession builds them. SaveSessionLog
		/// appends them to its folder arguments and the status name.
		/// </summary>
		protected string TimeStampedBaseFileName = "";
		protected string TicketTimeStampedBaseFileName = "";
		/// <summary>
		/// Prefixed to file names with no separator added, so the log path passed to
		/// InitializeSession needs its own trailing separator.
		/// </summary>
		protected string SessionLogPath = "";
		protected DateTime m_TimeStamp;
		/// <summary>
		/// Whole seconds, set from ElapsedTimeSec by StopStopWatch. NextSlotLoop compares it with
		/// minSessionDurationSec, and DUTSessionTime formats it.
		/// </summary>
		protected long m_DUTSessionTimeSec;
		protected BurnInRackShelf m_Shelf;
		protected TestPlan m_TestPlan;
		protected List<BurnInSessionMessage> m_SessionMessages;
		protected List<MeasurementResult> m_Measurements;
		protected List<APxMeasurement> m_APxMeasurements;
		protected List<LGTxMeasurement> m_LGTxMeasurement;
		protected string m_APxSignalPath;
		protected double m_MaxoutputVoltage = 225;
		protected string m_ApxReport = "";
		protected string m_PTELiteReport = "";
		protected enSessionStatus m_Status;
		/// <summary>
		/// NextSlot and NextSlotLoop read this when the plan ends, turning the final status into
		/// FAIL instead of PASS.
		/// </summary>
		protected bool m_IntermediateFAIL;
		protected int m_ActiveSlotIndex;
		/// <summary>
		/// Starts from the shelf's value, or -1 in the parameterless constructor; NextSlotLoop
		/// resets it to -1 each time the plan restarts.
		/// </summary>
		protected int m_LastGoodSlotIndex;
		protected int m_ActiveStepIndex;
		protected int m_ActiveStepLoopIndex;
		protected int m_ActiveMeasurementIndex;
		protected BurnInSystemInfo m_BurnInSystemInfo;
		protected APxInfo m_APxInfo;
		protected List<IRISSessionMessage> m_IrisSessionMessages;
		protected string m_Action;
		protected string m_ActionDetail;
		protected int m_DelaySec;
		protected int m_ElapsedDelaySec;
		protected Stopwatch m_StopWatch;
		protected int m_PowerCycles240;
		protected int m_PowerCycles115;
		protected List<BurnIn_Routing> m_processRouting;
		protected BoxingClass m_smcBoxing;
		protected bool m_PTELitePDFReport;
		protected bool m_AlwaysPass;
		protected string m_Operator = "";

		//PTELite
		[XmlIgnore]
		protected List<Bitmap> m_pteliteBitmap;

		// RIS Measurements
		[XmlIgnore]
		public SessionRISMeasurements sessionRISMeasurements = new SessionRISMeasurements();

		// parameters used to repeat measurements
		[XmlIgnore]
		public NewMeasurementDelegate OnNewMeasurement;
		/// <summary>
		/// Only NextSlotLoop reads it: while false, the plan restarts at its end; once true, the
		/// session ends with a final status.
		/// </summary>
		[XmlIgnore]
		public bool endLoopRequested;
		[XmlIgnore]
		public long minSessionDurationSec = 900;	// 15 minutes
		/// <summary>
		/// Zero by default, so a session that is not repeated reports the stopwatch time alone.
		/// </summary>
		[XmlIgnore]
		public TimeSpan loopSessioOffset;		// Elapsedtime for the reparted session is on top of current session

		[XmlIgnore]
		public string fwVersionFromDiscovery = ""; // tfs 9498 Logging DUT Firmware Version


		/// <summary>
		/// Costructor
		/// </summary>
		public BurnInSession(BurnInRackShelf Sh, DUT DeviceUnderTest, TestPlan Plan)
		{
			// The shelf receives the DUT object itself, while the plan keeps its own DUT object
			// and only takes the MAC address from it; the DUT property reads the plan's object.
			m_Shelf = Sh;
			m_Shelf.DUT = DeviceUnderTest;
			m_TestPlan = Plan;

			// A null DUT leaves the plan's MAC address unchanged, although the shelf's DUT has
			// already been set to null above.
			if (DeviceUnderTest != null)
				m_TestPlan.DUT.Garsalin_MAC_Address = DeviceUnderTest.Garsalin_MAC_Address;

			m_DUTSessionTimeSec = 0;
			m_ActiveSlotIndex = 0;
			m_LastGoodSlotIndex = Sh.LastSlotPassindex;
			m_ActiveStepIndex = 0;
			m_ActiveStepLoopIndex = 0;
			m_Status = enSessionStatus.Undefined;
			m_IntermediateFAIL = false;
			m_Action = "";
			m_ActionDetail = "";
			m_StopWatch = new Stopwatch();
			m_SessionMessages = new List<BurnInSessionMessage>();
			m_Measurements = new List<MeasurementResult>();
			m_APxMeasurements = new List<APxMeasurement>();
			m_LGTxMeasurement = new List<LGTxMeasurement>();
			m_APxSignalPath = "";
			m_IrisSessionMessages = new List<IRISSessionMessage>();
			m_APxInfo = new APxInfo();
			m_processRouting = new List<BurnIn_Routing>();
			m_smcBoxing = new BoxingClass();
			m_pteliteBitmap = new List<Bitmap>();
		}


		/// <summary>
		/// XmlSerializer needs this constructor for LoadXML. It creates an empty shelf, DUT and
		/// plan so the properties can be filled from the file, and it leaves the APx signal path
		/// null rather than empty.
		/// </summary>
		public BurnInSession()
		{
			m_Shelf = new BurnInRackShelf();
			m_Shelf.DUT = new DUT();
			m_TestPlan = new TestPlan();
			m_DUTSessionTimeSec = 0;
			m_ActiveSlotIndex = 0;
			m_LastGoodSlotIndex = -1;
			m_ActiveStepIndex = 0;
			m_ActiveStepLoopIndex = 0;
			m_Status = enSessionStatus.Undefined;
			m_IntermediateFAIL = false;
			m_Action = "";
			m_ActionDetail = "";
			m_StopWatch = new Stopwatch();
			m_SessionMessages = new List<BurnInSessionMessage>();
			m_Measurements = new List<MeasurementResult>();
			m_APxMeasurements = new List<APxMeasurement>();
			m_LGTxMeasurement = new List<LGTxMeasurement>();
			m_IrisSessionMessages = new List<IRISSessionMessage>();
			m_APxInfo = new APxInfo();
			m_processRouting = new List<BurnIn_Routing>();
			m_smcBoxing = new BoxingClass();
			m_pteliteBitmap = new List<Bitmap>();
		}



		/// <summary>
		/// MemberwiseClone is shallow: the clone shares the shelf, plan, lists and stopwatch with
		/// this session, so a measurement added to one appears in both. Only value fields such as
		/// the indexes and the status are independent.
		/// </summary>
		public BurnInSession Clone()
		{
			try
			{
				return (BurnInSession)MemberwiseClone();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		


		[XmlElement]
		public string SessionID
		{
			get { return m_SessionID.ToString(); }
			// new Guid throws on text that is not a GUID, which makes deserialization fail and
			// LoadXML return null.
			set { m_SessionID = new Guid(value); }

		}


		[XmlElement]
		public string CFPSoftwareVersion
		{
			get { return m_CFPSoftwareVersion; }
			set { m_CFPSoftwareVersion = value; }
		}

		[XmlElement]
		public string ArmoniaSoftwareVersion
		{
			get { return m_ArmoniaSoftwareVersion; }
			set { m_ArmoniaSoftwareVersion = value; }
		}

		[XmlElement]
		public string CFPSystemType
		{
			get { return m_CFPSystemType; }
			set { m_CFPSystemType = value; }
		}

		[XmlElement]
		public string SystemSite
		{
			get { return m_SystemSite; }
			set { m_SystemSite = value; }
		}

		[XmlElement]
		public string Operator
		{
			get { return m_Operator; }
			set { m_Operator = value; }
		}



		[XmlElement]
		public string TimeStamp
		{
			// Written in a fixed year/month/day 24-hour form with invariant culture, so the saved
			// text does not depend on the machine's culture.
			get { return m_TimeStamp.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }

			set
			{
				// When session is read from logfile, date formatting must be forced to a specific culture
				DateTime d = new DateTime();
				CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
				CultureInfo itIT = new System.Globalization.CultureInfo("it-IT");
				CultureInfo esCO = new System.Globalization.CultureInfo("es-CO");
				// The culture is chosen by the day-period marker in the text: AM/PM tries en-US,
				// the Spanish "a. m."/"p. m." tries es-CO, and anything else goes straight to
				// it-IT. Every branch falls back to it-IT, and if that also fails, d holds
				// DateTime.MinValue, which is stored.
				if (value.Contains("AM") || value.Contains("PM"))
				{
					// english or portugese
					if (!DateTime.TryParse(value, enUS, System.Globalization.DateTimeStyles.None, out d))
					{
						DateTime.TryParse(value, itIT, System.Globalization.DateTimeStyles.None, out d);
					}
				} else if (value.Contains("a. m.") || value.Contains("p. m."))
				{
					//Colombia
					if (!DateTime.TryParse(value, esCO, System.Globalization.DateTimeStyles.None, out d))
					{
						DateTime.TryParse(value, itIT, System.Globalization.DateTimeStyles.None, out d);
					}
				}
				else
				{
					DateTime.TryParse(value, itIT, System.Globalization.DateTimeStyles.None, out d);
				}

				m_TimeStamp = d;
			}
		}


		[XmlIgnore]
		public DateTime StartTimeStamp
		{
			get { return m_TimeStamp; }
			set { m_TimeStamp = value; }
		}

		[XmlElement]
		public long DUTSessionTimeSec
		{
			get { return m_DUTSessionTimeSec; }
			set { m_DUTSessionTimeSec = value; }
		}

		/// <summary>
		/// Computed from DUTSessionTimeSec. The empty setter only lets XmlSerializer write the
		/// property, and any value read back on load is discarded.
		/// </summary>
		[XmlElement]
		public string DUTSessionTime
		{
			get { return DisplayTime(m_DUTSessionTimeSec); }
			set { }
		}

		[XmlElement]
		public string ApxReport
		{
			get { return m_ApxReport; }
			set { m_ApxReport = value; }
		}

		[XmlElement]
		public string PTELiteReport
		{
			get { return m_PTELiteReport; }
			set { m_PTELiteReport = value; }
		}
		[XmlElement]
		public bool PTELitePDFReport
		{
			get { return m_PTELitePDFReport; }
			set { m_PTELitePDFReport = value; }
		}

		[XmlElement]
		public bool AlwaysPass
		{
			get { return m_AlwaysPass; }
			set { m_AlwaysPass = value; }
		}
		/// <summary>
		/// Reads and writes the test plan's DUT, not the shelf's DUT set in the constructor.
		/// </summary>
		public DUT DUT
		{
			get { return m_TestPlan.DUT; }
			set { m_TestPlan.DUT = value; }
		}
		public BurnInRackShelf Shelf
		{
			get { return m_Shelf; }
			set { m_Shelf = value; }
		}
		public TestPlan TestPlan
		{
			get { return m_TestPlan; }
			set { m_TestPlan = value; }
		}
		public BurnInSystemInfo SystemInfo
		{
			get { return m_BurnInSystemInfo; }
			set { m_BurnInSystemInfo = value; }
		}
		public APxInfo APxInfo
		{
			get { return m_APxInfo; }
			set { m_APxInfo = value; }
		}

		public enSessionStatus Status
		{
			get { return m_Status; }
			set { m_Status = value; }
		}
		public bool IntermediateFAIL
		{
			get { return m_IntermediateFAIL; }
			set { m_IntermediateFAIL = value; }
		}
		public int PowerCycles240
		{
			get { return m_PowerCycles240; }
			set { m_PowerCycles240 = value; }
		}
		public int PowerCycles115
		{
			get { return m_PowerCycles115; }
			set { m_PowerCycles115 = value; }
		}
		public int LastGoodSlotIndex
		{
			get { return m_LastGoodSlotIndex; }
			set { m_LastGoodSlotIndex = value; }
		}

		public List<MeasurementResult> Measurements
		{
			get { return m_Measurements; }
			set { m_Measurements = value; }
		}
		public List<APxMeasurement> APxMeasurements
		{
			get { return m_APxMeasurements; }
			set { m_APxMeasurements = value; }
		}
		public List<LGTxMeasurement> LGTxMeasurement
		{
			get { return m_LGTxMeasurement; }
			set { m_LGTxMeasurement = value; }
		}
		public string APxSignalPath
		{
			get { return m_APxSignalPath; }
			set { m_APxSignalPath = value; }
		}
		[XmlIgnore]
		public List<Bitmap> StepBitmap
		{
			get { return m_pteliteBitmap; }
			set { m_pteliteBitmap = value; }
		}

		public List<IRISSessionMessage> IRISSessionMessages
		{
			get { return m_IrisSessionMessages; }
			set { m_IrisSessionMessages = value; }
		}

		public List<BurnInSessionMessage> SessionMessages
		{
			get { return m_SessionMessages; }
			set { m_SessionMessages = value; }
		}

		public List<BurnIn_Routing> ProcessRouting
		{
			get { return m_processRouting; }
			set { m_processRouting = value; }
		}

		public BoxingClass SMCBoxing
		{
			get { return m_smcBoxing; }
			set { m_smcBoxing = value; }
		}




		[XmlIgnore]
		public string BaseFileName
		{
			get { return m_BaseFileName; }
			set { m_BaseFileName = value; }
		}

		[XmlIgnore]
		public string TimeStampedBaseFileNameGet
		{
			get { return TimeStampedBaseFileName; }
		}
		[XmlIgnore]
		public string StepDescription
		{
			get { return m_Action; }
			set { m_Action = value; }
		}
		[XmlIgnore]
		public string ActionDetail
		{
			get { return m_ActionDetail; }
			set { m_ActionDetail = value; }
		}
		[XmlIgnore]
		public int ActiveSlotIndex
		{
			get { return m_ActiveSlotIndex; }
			set { m_ActiveSlotIndex = value; }
		}
		[XmlIgnore]
		public int ActiveStepIndex
		{
			get { return m_ActiveStepIndex; }
			set { m_ActiveStepIndex = value; }
		}
		[XmlIgnore]
		public int ActiveStepLoopIndex
		{
			get { return m_ActiveStepLoopIndex; }
			set { m_ActiveStepLoopIndex = value; }
		}
		[XmlIgnore]
		public int ActiveMeasurementIndex
		{
			get { return m_ActiveMeasurementIndex; }
			set { m_ActiveMeasurementIndex = value; }
		}

		[XmlIgnore]
		public TestPlanSlot ActiveSlot
		{
			get
			{
				// Returns null only when the plan has no slots. Otherwise the index is used
				// unchecked, so an index past the end throws ArgumentOutOfRangeException.
				if (m_TestPlan.TestPlanSlots.Count > 0)
					return m_TestPlan.TestPlanSlots[m_ActiveSlotIndex];
				else
					return null;
			}
		}
		[XmlIgnore]
		public TestPlanStep ActiveStep
		{
			get
			{
				// A negative step index or an empty step list yields null, but a step index past
				// the last step, or a slot index out of range, throws.
				if (m_ActiveStepIndex < 0)
					return null;

				if (m_TestPlan.TestPlanSlots[m_ActiveSlotIndex].TestPlanSteps.Count > 0)
					return m_TestPlan.TestPlanSlots[m_ActiveSlotIndex].TestPlanSteps[m_ActiveStepIndex];
				else
					return null;
			}
		}
		[XmlIgnore]
		public int ElapsedDelaySec
		{
			get { return m_ElapsedDelaySec; }
			set { m_ElapsedDelaySec = value; }
		}

		[XmlIgnore]
		public int DelaySec
		{
			get { return m_DelaySec; }
			set { m_DelaySec = value; }
		}

		[XmlIgnore]
		public Stopwatch StopWatch
		{
			get { return m_StopWatch; }
		}
		
		[XmlIgnore]
		//Elapsed time calculated by stopwatch + saved time session.
		public long ElapsedTimeSec
		{
			// Integer division truncates the stopwatch to whole seconds before the offset is
			// added: 2,999 ms with a 60 s offset gives 2 + 60 = 62.
			get { return ((m_StopWatch.ElapsedMilliseconds) / 1000) + Convert.ToInt64(loopSessioOffset.TotalSeconds); }
		}
		[XmlIgnore]
		public double MaxOutputVoltage
		{
			get { return m_MaxoutputVoltage; }
			set { m_MaxoutputVoltage = value; }
		}
		/// <summary>
		/// Identity and file names are reset before the method can return early. A session whose
		/// required MAC is too short therefore keeps empty names, and SaveSessionLog later writes
		/// nothing for it.
		/// </summary>
		public void InitializeSession( string LogPath, DateTime tstamp, string CFPSysType, string SystemSite, string CFPSwVersion, string ArmoniaSwVersion, string Operator)
		{
			m_SessionID = Guid.NewGuid();
			m_TimeStamp = tstamp;
			m_CFPSoftwareVersion = CFPSwVersion;
			m_ArmoniaSoftwareVersion = ArmoniaSwVersion;
			m_CFPSystemType = CFPSysType;
			m_Operator = Operator;
			m_SystemSite = SystemSite;
			m_BaseFileName = "";
			TimeStampedBaseFileName = "";
			TicketTimeStampedBaseFileName = "";
			SessionLogPath = LogPath;
			// The MAC check counts characters only: fewer than 12 shows a message box and returns.
			if (m_TestPlan.DUT.EnterMAC)
				if (m_TestPlan.DUT.MAC_Address.Length < 12)
				{
					MessageBox.Show("Must enter MAC");
					return;
				}
			if (Shelf != null && m_TestPlan.DUT != null)
			{
				DUT = m_TestPlan.DUT;
				// File names are built only when both the serial number and PF are non-empty; site
				// S, type CFP, family F, PF P and serial N give S_CFP_F_P_N.
				if (m_TestPlan.DUT.SerialNumber != "" && m_TestPlan.DUT.PF != "")
				{
					m_BaseFileName = m_SystemSite + "_" + m_CFPSystemType + "_" + Enum.GetName(typeof(enDUTFamily), m_TestPlan.DUT.Family) + "_" + m_TestPlan.DUT.PF + "_" + m_TestPlan.DUT.SerialNumber;
					// Date and time use the current culture's short formats with '/' and ':'
					// replaced by '-', so the name varies with the machine's culture. The .xml and
					// .tkt names differ only in their extension.
					TimeStampedBaseFileName = m_BaseFileName + "_" + m_TimeStamp.ToShortDateString().Replace('/', '-') + "_" + m_TimeStamp.ToShortTimeString().Replace(':', '-') + ".xml";
					TicketTimeStampedBaseFileName = m_BaseFileName + "_" + m_TimeStamp.ToShortDateString().Replace('/', '-') + "_" + m_TimeStamp.ToShortTimeString().Replace(':', '-') + ".tkt";
				}
			}
		}

		public void StartStopWatch()
		{
			if (m_StopWatch != null)
			{
				m_StopWatch.Start();
			}
		}
		/// <summary>
		/// Stores the total, including the loop offset, in DUTSessionTimeSec. NextSlotLoop's
		/// duration check sees only the value from the most recent stop.
		/// </summary>
		public void StopStopWatch()
		{
			if (m_StopWatch != null)
			{
				m_StopWatch.Stop();
				m_DUTSessionTimeSec = ElapsedTimeSec;
			}
		}

		/// <summary>
		/// Returns false again and again once PASS or FAIL is set. Otherwise it moves to the next
		/// slot and resets the step index; at the last slot it sets the final status from
		/// IntermediateFAIL. With three slots, indexes 0 and 1 advance, and index 2 ends the plan.
		/// </summary>
		internal bool NextSlot()
		{
			if (m_Status == enSessionStatus.PASS || m_Status == enSessionStatus.FAIL)
				return false;

			if (m_ActiveSlotIndex < m_TestPlan.TestPlanSlots.Count - 1)
			{
				m_ActiveSlotIndex++;
				m_ActiveStepIndex = 0;
				return true;
			}
			else
			{
				if (!m_IntermediateFAIL)
				{
					m_Status = enSessionStatus.PASS;
					this.ActionDetail = "PASS";
				}
				else
				{
					m_Status = enSessionStatus.FAIL;
					this.ActionDetail = "FAIL";
				}

				return false;
			}
		}
		/// <summary>
		/// Works like NextSlot, except that reaching the last slot restarts the plan at slot 0
		/// until endLoopRequested is set.
		/// </summary>
		internal bool NextSlotLoop()
		{
			if (m_Status == enSessionStatus.PASS || m_Status == enSessionStatus.FAIL)
				return false;

			if (m_ActiveSlotIndex < m_TestPlan.TestPlanSlots.Count - 1)
			{
				m_ActiveSlotIndex++;
				m_ActiveStepIndex = 0;

				return true;
			}
			else
			{
				if (endLoopRequested)
				{
					// check the minimum duration of the session
					if (m_DUTSessionTimeSec > minSessionDurationSec)
					{
						if (!m_IntermediateFAIL)
						{
							m_Status = enSessionStatus.PASS;
							this.ActionDetail = "PASS";
						}
						else
						{
							m_Status = enSessionStatus.FAIL;
							this.ActionDetail = "FAIL";
						}
					}
					else
					{
						m_Status = enSessionStatus.STOPPED;
						this.ActionDetail = "STOPPED";
					}
				}
				else
				{
					// still need to loop the session:
					m_ActiveSlotIndex = 0;
					// A restart also clears LastGoodSlotIndex and returns true so the caller keeps
					// running; the status is left unchanged.
					m_ActiveStepIndex = 0;
					this.LastGoodSlotIndex = -1;
					return true;
				}

				return false;
			}
		}
		/// <summary>
		/// Returns false without changing anything at the last step, or when the slot index is past
		/// the slot list. The caller then moves on with NextSlot or NextSlotLoop, which reset the
		/// step index to 0.
		/// </summary>
		internal bool NextStep()
		{
			if (m_ActiveSlotIndex < m_TestPlan.TestPlanSlots.Count)
			{
				if (m_ActiveStepIndex < m_TestPlan.TestPlanSlots[m_ActiveSlotIndex].TestPlanSteps.Count - 1)
				{
					m_ActiveStepIndex++;
					return true;
				}
			}
			return false;
		}

		public void AppendSessionMessage(DateTime TimeStamp, string Msg)
		{
			// A message that is a single dot is dropped. Every kept message is tagged with the
			// current slot, step, loop and measurement indexes, so those must be set before
			// appending.
			if (Msg != ".")
				this.SessionMessages.Add(new BurnInSessionMessage(m_ActiveSlotIndex, m_ActiveStepIndex, m_ActiveStepLoopIndex, m_ActiveMeasurementIndex, Msg, TimeStamp));
		}

		public void AppendMeasurementResult(MeasurementResult mr)
		{
			// The result is stored before the callback runs. Any exception from the handler is
			// swallowed, so a failing subscriber neither stops the result being recorded nor
			// reaches the caller.
			Measurements.Add(mr);
			if (OnNewMeasurement != null)
			{
				try
				{
					OnNewMeasurement.Invoke(mr);
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Any failure, from a missing file to malformed XML or a bad SessionID, returns null
		/// instead of throwing.
		/// </summary>
		public static BurnInSession LoadXML(string fileName)
		{
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(BurnInSession));
				FileStream str = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				BurnInSession S = (BurnInSession)ser.Deserialize(str);
				str.Close();
				return S;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Errors are reported through msg, which stays empty on success; StreamWriter overwrites
		/// an existing file.
		/// </summary>
		public void SaveXML(string fileNameWithPath, out string msg)
		{
			msg = "";
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(BurnInSession));
				TextWriter str = new StreamWriter(fileNameWithPath);
				ser.Serialize(str, this);
				str.Flush();
				str.Close();
			}
			catch (Exception e)
			{
				msg = e.Message;
			}
		}

		/// <summary>
		/// Creates or truncates the file and closes it at once, leaving an empty file at that path;
		/// errors go to msg.
		/// </summary>
		public void SaveTicket(string fileNameWithPath, out string msg)
		{
			msg = "";
			try
			{
				StreamWriter str = new StreamWriter(fileNameWithPath);
				str.Close();
			}
			catch (Exception e)
			{
				msg = e.Message;
			}
		}

		/// <summary>
		/// Writes the session XML into SessionLogPath and an empty ticket into DBInputFolder, each
		/// named status_[activity_symptoms_]base. S supplies the DUT, Status and ActiveStep used
		/// for naming, while the saved content and the file's status name come from this.
		/// </summary>
		public string SaveSessionLog(bool StoppedSession, string DBInputFolder, BurnInSession S, out string exmsg, bool areXmlEncrypted = false)
		{
			string strAbsFile = "";
			string str_File = "";
			exmsg = "";

			try
			{
				if (m_BaseFileName != "")
				{
					// A finished status first removes any Running_ XML with the same timestamped
					// name, so only the final log remains.
					if (this.Status == enSessionStatus.FAIL || this.Status == enSessionStatus.SYSTEMFAIL || this.Status == enSessionStatus.PASS || this.Status == enSessionStatus.STOPPED)
					{
						str_File = SessionLogPath + Enum.GetName(typeof(enSessionStatus), enSessionStatus.Running) + "_" + TimeStampedBaseFileName;
						if (File.Exists(str_File))
							File.Delete(str_File);
					}

					string statusname = Enum.GetName(typeof(enSessionStatus), Status);
					//TFS 5675
					if (StoppedSession && !S.DUT.StopRequested && S.Status != enSessionStatus.FAIL)
					{
						statusname = Status == enSessionStatus.SYSTEMFAIL ? "SYSTEMFAIL" : "STOPPED";
					}
					//TFS 5673 AlwaysPass.
					if (this.AlwaysPass)
						statusname = "ALWAYS_" + statusname;

					// When the active step generates IRIS codes, a FAIL name carries its activity
					// and symptoms codes. A null ActiveStep throws here, and the catch returns an
					// empty path.
					if (Status == enSessionStatus.FAIL && S.ActiveStep.GenerateIRISCodes)
					{
						strAbsFile = SessionLogPath + statusname + "_" + S.ActiveStep.IRISActivityCode + "_" + S.ActiveStep.IRISSymptomsCode + "_" + TimeStampedBaseFileName;
					}
					else
					{
						strAbsFile = SessionLogPath + statusname + "_" + TimeStampedBaseFileName;
					}

					String msgs;
					this.SaveXML(strAbsFile, out msgs);
					exmsg = msgs;

					// Unlike the XML, the running ticket is removed whatever the status, before
					// the final ticket is written.
					str_File = DBInputFolder + Enum.GetName(typeof(enSessionStatus), enSessionStatus.Running) + "_" + TicketTimeStampedBaseFileName;
					if (File.Exists(str_File))
						File.Delete(str_File);

					if (Status == enSessionStatus.FAIL && S.ActiveStep.GenerateIRISCodes)
					{
						strAbsFile = DBInputFolder + statusname + "_" + S.ActiveStep.IRISActivityCode + "_" + S.ActiveStep.IRISSymptomsCode + "_" + TicketTimeStampedBaseFileName;
					}
					else
					{
						strAbsFile = DBInputFolder + statusname + "_" + TicketTimeStampedBaseFileName;
					}

					this.SaveTicket(strAbsFile, out msgs);
					// A SaveXML error takes precedence; the ticket message is kept only when the
					// XML save succeeded.
					if (exmsg == "")
						exmsg = msgs;
				}
			}
			catch (Exception e)
			{
				exmsg = e.Message;
				return "";
			}
			// exmsg becomes "OK" only when SaveXML and SaveTicket reported no error. It also
			// returns the ticket path, or "" when no base file name is set.
			if (exmsg == "")
				exmsg = "OK";
			return strAbsFile;
		}

		public string DisplayTime(long p)
		{

			// Hours are not padded and do not wrap at 24. For 3725 s: hr is 1, min is
			// (3725-3600)/60 = 2, sec is 3725-120-3600 = 5, giving 1:02:05; 90000 s gives
			// 25:00:00.
			long hr = p / 3600;
			long min = (p - hr * 3600) / 60;
			long sec = (p - min * 60 - hr * 3600);
			return hr.ToString("0") + ":" + min.ToString("00") + ":" + sec.ToString("00");
		}

		public List<string> AvailableMeasurements()
		{
			List<string> ans = new List<string>();
			// Collects distinct Measures strings in first-seen order, skipping any that contain
			// DHCP; each List.Contains scans the names collected so far.
			foreach (MeasurementResult mr in this.m_Measurements)
			{
				string s = mr.Measurement.Measures;
				if (!s.Contains("DHCP"))
					if (ans.Contains(s) == false)
						ans.Add(s);
			}
			return ans;
		}


	} //end of class

	/// <summary>
	/// Plain system description. Copy builds new lists, but the InstrumentInfo entries are the same
	/// objects, so changing an entry through the copy also changes the original.
	/// </summary>
	public class BurnInSystemInfo
	{
		public string SystemName = "";
		public string SystemSite = "";
		public string SystemType = "";
		public string PAL1_Serial = "";
		public string PAL2_Serial = "";

		public List<InstrumentInfo> InstrumentsInfo = new List<InstrumentInfo>();
		public List<InstrumentInfo> InstrumentInfo = new List<InstrumentInfo>();
		public List<string> IPs = new List<string>();


		public BurnInSystemInfo Copy()
		{
			BurnInSystemInfo newBurnInSystemInfo = new BurnInSystemInfo();

			newBurnInSystemInfo.SystemName = SystemName;
			newBurnInSystemInfo.SystemSite = SystemSite;
			newBurnInSystemInfo.SystemType = SystemType;
			newBurnInSystemInfo.PAL1_Serial = PAL1_Serial;
			newBurnInSystemInfo.PAL2_Serial = PAL2_Serial;

			foreach (InstrumentInfo info in InstrumentInfo)
			{
				newBurnInSystemInfo.InstrumentInfo.Add(info);
			}
			foreach (InstrumentInfo info in InstrumentsInfo)
			{
				newBurnInSystemInfo.InstrumentsInfo.Add(info);
			}

			foreach (string ip in IPs)
			{
				newBurnInSystemInfo.IPs.Add(ip);
			}

			return newBurnInSystemInfo;
		}

	}

	/// <summary>
	/// Instrument description that extends APxInfo with manufacturer, name and hardware text
	/// fields.
	/// </summary>
	public class InstrumentInfo : APxInfo
	{
		public string Manufacturer = "";
		public string Name = "";
		public string HwInfo = "";
	}
}
