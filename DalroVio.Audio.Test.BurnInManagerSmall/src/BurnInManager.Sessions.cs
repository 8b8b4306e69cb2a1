/*
 * Runs burn-in test sessions across a rack of shelves and saves their state so an interrupted run
 * can be picked up again. DoBurnIn prepares every session and rejects duplicate MAC addresses. It
 * then goes round the sessions, running one test-plan slot at a time through DoTestPlanSlot, until
 * no session is Running, the user stops, or a system failure ends the run. The methods coordinate
 * through shared fields: m_ActiveSession, m_StopRequested, m_SystemFAIL, m_DebugSession and
 * m_DebugBurnInRunning. SaveSessionLoading writes what each shelf holds to an XML file,
 * ReloadLastRackSession puts those DUTs back on the shelves, and InitializeSession resumes a
 * session from its newest unfinished log file. DebugSingleBurnInSession runs one session from a
 * chosen slot and step, and StopDebug ends that run.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;
using System.IO;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.PBus;
using System.Linq;
using System.Windows.Forms;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Main burn-in loop. Each pass of the outer loop first sets m_BurnInEnded to true, and any
        /// session still Running clears it again, so the loop ends after a full pass that finds no
        /// Running session. There are two early exits: a user stop returns without raising
        /// BurnInCompleted, and a system failure marks every unfinished session SYSTEMFAIL so that
        /// the next pass ends the loop. Example with three sessions where session 1 passes all its
        /// slots first: later passes skip it and keep running sessions 0 and 2 one slot each.
        /// </summary>
        public void DoBurnIn()
        {
            // Holds the result of the slot just run for the active session.
            bool rtc = true;
            m_StopRequested = false;
            m_SystemFAIL = false;
            // Saves the rack contents before sessions are initialized, so ReloadLastRackSession
            // can restore the shelves if the program exits during the run.
            SaveSessionLoading();
            InitializeAllSessions();

            // The check happens before the display timer starts or m_BurnInRunning is set, so a
            // rejection leaves nothing to clean up.
            if (!VerifyMACDuplicates())
            {
                MessageBox.Show("DUPLICATED MAC ADDRESS!", "Duplicated MAC Address",
                                           MessageBoxButtons.OK,
                                           MessageBoxIcon.Stop);
                return;
            }

            // Display refresh callback, started at once and repeated every 1000 ms until it is
            // disposed on one of the exit paths below.
            m_BurnInDisplayTimer = new System.Threading.Timer(new TimerCallback(BurnInDisplayTimerCallback), null, 0, 1000);
            m_BurnInEnded = false;
            m_DebugSession = false;
            m_DebugBurnInRunning = false;
            m_BurnInRunning = true;
            m_DiscoveryCheckSerial = true;
            m_StopWatch.Restart();
            do
            {
                // Assume this pass ends the burn-in; any Running session found below sets the flag
                // back to false.
                m_BurnInEnded = true;
                for (int i = 0; i < m_BurnInSessions.Count; i++)
                {
                    m_ActiveSession = m_BurnInSessions[i];

                   // A session loaded onto a shelf starts running the first time the loop reaches
                   // it.
                   if (m_ActiveSession.Status == enSessionStatus.Loaded) m_ActiveSession.Status = enSessionStatus.Running;

                    if (m_ActiveSession.Status == enSessionStatus.Running)
                    {
                        m_BurnInEnded = false;
                        // True for CloseCommManager makes DoTestPlanSlot clear the communication
                        // manager's entities before the slot's steps. The call also sets
                        // m_SystemFAIL and may change the session status on failure.
                        rtc = DoTestPlanSlot(m_ActiveSession, true);
                        // A stop requested while the slot ran (m_StopRequested is set by StopDebug
                        // or checked between steps) ends the whole burn-in here. Every unfinished
                        // session is marked STOPPED and all logs are saved.
                        if (m_StopRequested == true) // user
                        {
                            m_BurnInEnded = true;
                            m_StopWatch.Stop();
                            STOPAllNotPassedSessions();
                            DisplayMessage("Test STOPPED");
                            SaveSessionLogs();
                            if (m_BurnInDisplayTimer != null) m_BurnInDisplayTimer.Dispose();
                            m_BurnInDisplayTimer = null;
                            InitializeBurnInVariables();
                            // The buzzer gets the status of whichever session was active when the
                            // stop was seen.
                            BuzzerEndBurnInFunct(m_ActiveSession.Status);
                            return;
                        }

                        if (rtc == false)
                        {
                            if (m_ActiveSession != null)
                            {
                                // m_SystemFAIL was reset and possibly set by DoTestPlanSlot for
                                // this slot, so it decides between SYSTEMFAIL and FAIL for this
                                // session only.
                                m_ActiveSession.Status = (m_SystemFAIL == true) ? enSessionStatus.SYSTEMFAIL : enSessionStatus.FAIL;
                                SaveSessionLog(m_ActiveSession);

                                // After STOPAllNotPassedSessions marks every unfinished session
                                // SYSTEMFAIL, no later session in this pass is Running.
                                // m_BurnInEnded therefore stays true and the do-while exits after
                                // the for loop.
                                if (m_SystemFAIL == true)
                                {
                                    m_BurnInEnded = true;
                                    m_StopWatch.Stop();
                                    m_BurnInRunning = false;
                                    m_DebugBurnInRunning = false;
                                    STOPAllNotPassedSessions();
                                    DisplayMessage("*** SYSTEM FAILURE ***");
                                    SaveSessionLogs();

                                    if (m_BurnInDisplayTimer != null) m_BurnInDisplayTimer.Dispose();
                                    m_BurnInDisplayTimer = null;
                                    InitializeBurnInVariables();
                                }
                                // Skips NextSlot, the per-slot log save and the shelf-repeat
                                // check. A failed session keeps its slot index and is no longer
                                // Running, so later passes ignore it.
                                continue;
                            }
                        }

                        else if (rtc == false && m_ActiveSession.DUT.StopSessionIfFailed == true)
                        {
                            m_BurnInEnded = true;
                            m_StopWatch.Stop();
                            m_BurnInRunning = false;
                            m_DebugBurnInRunning = false;
                            STOPAllNotPassedSessions();
                            DisplayMessage("*** PARTIAL DUT FAILURE ***");
                            ActiveSession.DUT.StopRequested = true;
                        }

                        if (m_ActiveSession != null)
                        {
                            // Moves the session to its next slot so the next visit runs that slot.
                            // Slots already up to LastGoodSlotIndex return early inside
                            // DoTestPlanSlot.
                            m_ActiveSession.NextSlot();
                            m_ActiveSession.ActionDetail = "";
                        }

                        UpdateDisplay();

                    }

                    // Saves the log after every slot while the burn-in goes on, so
                    // InitializeSession can resume from the latest file.
                    if ((m_ActiveSession != null) && (m_BurnInEnded == false) && (m_ActiveSession.DUT != null))
                    {
                        SaveSessionLog(m_ActiveSession);
                    }

                    // With DontAlternateShelves, decrementing i makes the for loop revisit the
                    // same session. It then runs slot after slot until it reaches PASS or FAIL
                    // before the loop moves to the next shelf. Without the flag, each session gets
                    // one slot per pass in turn.
                    if (m_ActiveSession.Status != enSessionStatus.PASS && m_ActiveSession.Status != enSessionStatus.FAIL)
                    {
                        if (DontAlternateShelves == true)
                        {
                            i--;
                        }
                    }
                }
            }
            while(m_BurnInEnded == false);

            // Only the normal end reaches here with m_StopRequested false. The rack file is
            // rewritten, and SaveSessionLoading clears PASS shelves from it unless BurnInLoop is
            // set.
            if (m_StopRequested == false)
            {
                DisplayMessage("Test Completed");
                SaveSessionLoading();
            }

            else DisplayMessage("Test STOPPED");

            m_StopWatch.Stop();
            UpdateDisplay();
            SaveSessionLogs();

            if (m_BurnInDisplayTimer != null)
            {
                m_BurnInDisplayTimer.Dispose();
                m_BurnInDisplayTimer = null;
            }

            // Exceptions from resetting the burn-in variables are ignored, so the completion event
            // and buzzer below still run.
            try
            {
                InitializeBurnInVariables();
            }
            catch (Exception)
            {
            }

            // Raised only on this path; the user-stop return above never reaches it.
            if (this.BurnInCompleted != null) this.BurnInCompleted(this, new EventArgs());
            // Uses the status of the last session the loop visited.
            BuzzerEndBurnInFunct(m_ActiveSession.Status);
            return;
        }


        /// <summary>
        /// Compares every ordered pair of distinct sessions that both have a DUT and returns false
        /// at the first equal, non-empty address. As it checks, any address shorter than 12
        /// characters is blanked on the DUT itself, so short values are never treated as
        /// duplicates. For example, two DUTs holding the same 12-character address give false,
        /// while two holding "ABC" are both blanked and give true.
        /// </summary>
        private bool VerifyMACDuplicates()
        {
            for (int i = 0; i < m_BurnInSessions.Count; i++)
            {
                for (int k = 0; k < m_BurnInSessions.Count; k++)
                {
                    if ((i != k) && (m_BurnInSessions[i].DUT != null) && (m_BurnInSessions[k].DUT != null))
                    {
                        if (m_BurnInSessions[i].DUT.MAC_Address.Length < 12) m_BurnInSessions[i].DUT.MAC_Address = "";

                        if ((m_BurnInSessions[i].DUT.MAC_Address != "") && (m_BurnInSessions[i].DUT.MAC_Address == m_BurnInSessions[k].DUT.MAC_Address))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Every session not already PASS, FAIL or STOPPED gets SYSTEMFAIL when m_SystemFAIL is set
        /// and STOPPED otherwise, so callers must set m_SystemFAIL first. A session already at
        /// SYSTEMFAIL becomes STOPPED when the flag is clear. The display is refreshed only if some
        /// status changed.
        /// </summary>
        private void STOPAllNotPassedSessions()
        {
            bool found = false;
            for (int i = 0; i < m_BurnInSessions.Count; i++)
            {
                if (m_BurnInSessions[i].Status != enSessionStatus.PASS &&
                     m_BurnInSessions[i].Status != enSessionStatus.FAIL &&
                     m_BurnInSessions[i].Status != enSessionStatus.STOPPED)
                {
                    m_BurnInSessions[i].Status = m_SystemFAIL == true ? enSessionStatus.SYSTEMFAIL : enSessionStatus.STOPPED;
                    found = true;
                }
            }

            if (found) UpdateDisplay();
            return;
        }
        /// <summary>
        /// Builds one BurninSessionLoading record indexed by shelf and writes it to
        /// m_LastRackSessionFile. SubRackA shelf i goes to index i and SubRackB shelf i to index
        /// NUM_SHELVES/2 + i. LastSlotPass records the matching session's LastGoodSlotIndex, or
        /// "-1" when there is no DUT or no matching session.
        /// </summary>
        public void SaveSessionLoading()
        {
            DUT S = null;
            BurninSessionLoading B = new BurninSessionLoading();

            for (int i = 0; i < m_BurnInRack.SubRackA.Shelves.Count; i++)
            {
                S = m_BurnInRack.SubRackA.Shelves[i].DUT;

                if (S != null)
                {
                    B.PF[i] = S.PF;
                    B.Serial[i] = S.SerialNumber;
                    B.OEMSerialNumber[i] = S.OEMSerialNumber;
                    B.MAC[i] = S.MAC_Address;
                    B.WIFIMAC[i] = S.WiFi_MAC_Address;
                    B.MSN[i] = S.ManufacturerSerialNumber;

                    // With m_DontAlternateSemiRacks, session indices follow shelf indices.
                    // Otherwise sessions alternate between sub-racks (A0, B0, A1, B1, ...), so
                    // SubRackA shelf i matches session 2i.
                    if (m_DontAlternateSemiRacks == true)
                    {
                        if (m_BurnInSessions.Count() > i) B.LastSlotPass[i] = Convert.ToString(m_BurnInSessions[i].LastGoodSlotIndex);
                        else B.LastSlotPass[i] = "-1";
                    }
                    else
                    {
                        if (m_BurnInSessions.Count() > i * 2) B.LastSlotPass[i] = Convert.ToString(m_BurnInSessions[i * 2].LastGoodSlotIndex);
                        else B.LastSlotPass[i] = "-1";
                    }
                }
                else
                {
                    // An empty shelf stores blank identifiers and "-1", and ReloadLastRackSession
                    // skips entries with a blank PF.
                    B.PF[i] = "";
                    B.Serial[i] = "";
                    B.OEMSerialNumber[i] = "";
                    B.MAC[i] = "";
                    B.MSN[i] = "";

                    if (m_DontAlternateSemiRacks == true)
                    {
                        B.LastSlotPass[i] = "-1";
                    }
                    else
                    {
                        B.LastSlotPass[i] = "-1";
                    }
                }
            }

            // SubRackB exists only in racks with more than one shelf.
            if (NUM_SHELVES > 1)
            {
                for (int i = 0; i < m_BurnInRack.SubRackB.Shelves.Count; i++)
                {
                    S = m_BurnInRack.SubRackB.Shelves[i].DUT;

                    if (S != null)
                    {
                        // Example with NUM_SHELVES = 8: SubRackB shelf 1 is stored at index 5 and,
                        // when alternating, takes its last passed slot from session 3 (2·1+1).
                        B.PF[NUM_SHELVES / 2 + i] = S.PF;
                        B.Serial[NUM_SHELVES / 2 + i] = S.SerialNumber;
                        B.OEMSerialNumber[NUM_SHELVES / 2 + i] = S.OEMSerialNumber;
                        B.MAC[NUM_SHELVES / 2 + i] = S.MAC_Address;
                        B.WIFIMAC[NUM_SHELVES / 2 + i] = S.WiFi_MAC_Address;
                        B.MSN[NUM_SHELVES / 2 + i] = S.ManufacturerSerialNumber;

                        if (m_DontAlternateSemiRacks == true)
                        {
                            if (m_BurnInSessions.Count() > (NUM_SHELVES / 2 + i))
                            {
                                B.LastSlotPass[NUM_SHELVES / 2 + i] = Convert.ToString(m_BurnInSessions[NUM_SHELVES / 2 + i].LastGoodSlotIndex);
                            }
                            else
                            {
                                B.LastSlotPass[NUM_SHELVES / 2 + i] = "-1";
                            }
                        }

                        else
                        {
                            if (m_BurnInSessions.Count() > (i * 2 + 1)) B.LastSlotPass[NUM_SHELVES / 2 + i] = Convert.ToString(m_BurnInSessions[i * 2 + 1].LastGoodSlotIndex);
                            else B.LastSlotPass[NUM_SHELVES / 2 + i] = "-1";
                        }
                    }

                    else
                    {
                        B.PF[NUM_SHELVES / 2 + i] = "";
                        B.Serial[NUM_SHELVES / 2 + i] = "";
                        B.OEMSerialNumber[NUM_SHELVES / 2 + i] = "";
                        B.MAC[NUM_SHELVES / 2 + i] = "";
                        B.MSN[NUM_SHELVES / 2 + i] = "";
                        if (m_DontAlternateSemiRacks == true)
                        {
                            B.LastSlotPass[NUM_SHELVES / 2 + i] = "-1";
                        }
                        else
                        {
                            B.LastSlotPass[NUM_SHELVES / 2 + i] = "-1";
                        }
                    }
                }
            }

            // Shelf.Index is 1-based here. A passed DUT is blanked so a reload does not put it
            // back, unless BurnInLoop keeps it for another round.
            foreach (BurnInSession bs in m_BurnInSessions)
            {
                if (bs.Status == enSessionStatus.PASS && BurnInLoop == false)
                {
                    B.PF[bs.Shelf.Index - 1] = "";
                    B.Serial[bs.Shelf.Index - 1] = "";
                    B.OEMSerialNumber[bs.Shelf.Index - 1] = "";
                    B.MAC[bs.Shelf.Index - 1] = "";
                    B.MSN[bs.Shelf.Index - 1] = "";
                    B.LastSlotPass[bs.Shelf.Index - 1] = "-1";

                }
            }

            // Overwrites any earlier rack file. ReloadLastRackSession reads the same type back.
            XmlSerializer x = new XmlSerializer(typeof(BurninSessionLoading));

            TextWriter TW = new StreamWriter(m_LastRackSessionFile);
            x.Serialize(TW, B);
            TW.Flush();
            TW.Close();
        }


        /// <summary>
        /// StartTimeStamp is taken once so every session shares the same start time. A DUT that has
        /// a serial number but no PF gets the default test plan name without ".xml", for example
        /// "Plan.xml" becomes "Plan".
        /// </summary>
        private void InitializeAllSessions(bool RIS_loop = false)
        {
            StartTimeStamp = DateTime.Now;

            for (int i = 0; i < m_BurnInSessions.Count; i++)
            {
                if (m_BurnInSessions[i].DUT.PF == "" && m_BurnInSessions[i].DUT.SerialNumber != "")
                {
                    m_BurnInSessions[i].DUT.PF = m_DefaultTestPlan.Replace(".xml", "");
                }

                InitializeSession(i, RIS_loop);
            }
        }


        /// <summary>
        /// Sets up session i with the rack's log path, system type, site and operator, and adds a
        /// routing entry and a copy of the system info. It then searches DUTSessionLogPath for this
        /// session's log files, newest first. The first file whose name starts with the Running,
        /// STOPPED or SYSTEMFAIL status name is loaded, set back to Running and replaces the
        /// session, so the burn-in resumes where it stopped. With RIS_loop the loaded start time is
        /// kept and the elapsed time becomes an offset; otherwise the session restarts at
        /// StartTimeStamp.
        /// </summary>
        private void InitializeSession(int i, bool RIS_loop = false)
        {
            List<string> MatrixParameters;
            MatrixParameters = new List<string>();
            List<string> BoxingPartNumbers;
            List<string> BoxingSerialNumbers;
            BoxingPartNumbers = new List<string>();
            BoxingSerialNumbers = new List<string>();

            m_BurnInSessions[i].InitializeSession(DUTSessionLogPath, StartTimeStamp, BurnInSystemType, BurnInSystemSite, "", "", OperatorCode);

            // Only DIGITALAMP DUTs start with empty boxing part and serial lists.
            if (m_BurnInSessions[i].DUT.DUTType == enDUTType.DIGITALAMP)
            {
                m_BurnInSessions[i].DUT.BoxingPartNumbers = BoxingPartNumbers;
                m_BurnInSessions[i].DUT.BoxingSerialNumbers = BoxingSerialNumbers;
            }

            BurnIn_Routing routing = new BurnIn_Routing(BurnInSystemType);
            m_BurnInSessions[i].ProcessRouting.Add(routing);

            // This test plan object is moved onto a resumed session below, so the replacement
            // keeps the current plan.
            DalroVio.Audio.Test.TestPlanSmall.TestPlan p = m_BurnInSessions[i].TestPlan;

            m_BurnInSessions[i].SystemInfo = SessionDevicesinfo.Copy();

            try
            {
                if (m_BurnInSessions[i].BaseFileName != "")
                {
                    // Matches any file whose name has an underscore and then the base name, for
                    // example "Running_<base>_....xml".
                    string sf = "*_" + m_BurnInSessions[i].BaseFileName + "*.xml";

                    DirectoryInfo di = new DirectoryInfo(DUTSessionLogPath);

                    FileInfo[] files = di.GetFiles(sf);
                    // Sorted oldest to newest by last write time, so the loop below, which counts
                    // down from the end, checks the newest file first.
                    System.Array.Sort(files, (x, y) => StringComparer.OrdinalIgnoreCase.Compare(x.LastWriteTime, y.LastWriteTime));

                    if (files.Length > 0)
                    {
                        for (int k = (files.Length - 1); k >= 0; k--)
                        {
                            FileInfo dplogFile = files[k];
                            string filename = dplogFile.Name;

                            if (filename.StartsWith(Enum.GetName(typeof(enSessionStatus), enSessionStatus.Running)) ||
                                filename.StartsWith(Enum.GetName(typeof(enSessionStatus), enSessionStatus.STOPPED)) ||
                                filename.StartsWith(Enum.GetName(typeof(enSessionStatus), enSessionStatus.SYSTEMFAIL)))
                            {
                                string fullname;
                                // Plain concatenation, so DUTSessionLogPath must end with a
                                // directory separator to name the file in that folder.
                                fullname = DUTSessionLogPath + dplogFile.Name;

                                BurnInSession S;

                                S = BurnInSession.LoadXML(fullname);
                                // A resumed session always restarts as Running with the
                                // intermediate failure cleared and an empty message list.
                                S.Status = enSessionStatus.Running;
                                S.IntermediateFAIL = false;

                                p.DUT = S.DUT;
                                S.TestPlan = p;
                                S.IRISSessionMessages = null;
                                S.IRISSessionMessages = new List<IRISSessionMessage>();

                                // The measurements and shelf come from the session in memory
                                // before it is replaced and are put back on the loaded one.
                                SessionRISMeasurements backupRISsessions = new SessionRISMeasurements();
                                backupRISsessions = m_BurnInSessions[i].sessionRISMeasurements;

                                BurnInRackShelf backup_shelf = m_BurnInSessions[i].Shelf;

                                m_BurnInSessions[i] = S;
                                m_BurnInSessions[i].Shelf = backup_shelf;
                                if (RIS_loop)
                                {
                                    m_BurnInSessions[i].InitializeSession(DUTSessionLogPath, S.StartTimeStamp, BurnInSystemType, BurnInSystemSite, "", "", OperatorCode);
                                    // Ticks are 100 ns, so seconds × 1000 × 10000 converts to
                                    // ticks; for example 90 s gives 900,000,000 ticks. The long
                                    // literal keeps the product out of int range.
                                    m_BurnInSessions[i].loopSessioOffset = new TimeSpan(m_BurnInSessions[i].DUTSessionTimeSec * 1000L * 10000L);
                                    m_BurnInSessions[i].sessionRISMeasurements = backupRISsessions;
                                }
                                else // new status dut
                                {
                                    m_BurnInSessions[i].InitializeSession(DUTSessionLogPath, StartTimeStamp, BurnInSystemType, BurnInSystemSite, "", "", OperatorCode);
                                }
                                // The resumed log is deleted unless its name contains SYSTEMFAIL,
                                // so system-failure logs stay on disk.
                                if (!fullname.Contains(Enum.GetName(typeof(enSessionStatus), enSessionStatus.SYSTEMFAIL)))
                                {
                                    File.Delete(fullname);
                                }

                                m_BurnInSessions[i].endLoopRequested = false;
                                // Only the newest matching file is resumed.
                                return;
                            }
                        }
                    }

                    m_BurnInSessions[i].endLoopRequested = false;
                }
            }
            catch (Exception exc)
            {
                string message = exc.Message;
                DisplayMessage(message);
            }
        }


        /// <summary>
        /// Runs one session in debug mode from SlotIndex and StepIndex. It returns false on bad
        /// input, a failed slot or a stop, and true once the session stops being Running. Debug
        /// mode makes DoTestPlanSlot run slots even when they already passed, and leaves the
        /// session status unchanged when a step fails.
        /// </summary>
        public bool DebugSingleBurnInSession(BurnInSession S, int SlotIndex, int StepIndex)
        {
            if (S == null) return false;

            if (S.Status == enSessionStatus.Loading) return false;

            if (S.TestPlan == null) return false;

            if (S.TestPlan.DUT == null) return false;

            m_ActiveSession = S;

            // SlotIndex must lie inside the plan's slots, and StepIndex must be below that slot's
            // step count.
            if (SlotIndex < 0 || SlotIndex >= S.TestPlan.TestPlanSlots.Count) return false;
            if (StepIndex >= S.TestPlan.TestPlanSlots[SlotIndex].TestPlanSteps.Count) return false;

            S.ActiveSlotIndex = SlotIndex;
            S.ActiveStepIndex = StepIndex;
            S.StartTimeStamp = DateTime.Now;
            m_BurnInRunning = true;
            m_DebugBurnInRunning = true;
            m_DebugSession = true;
            m_StopRequested = false;
            m_ActiveSession.Status = enSessionStatus.Running;
            m_ActiveSession.StepDescription = "";
            m_ActiveSession.ActionDetail = "";


            // StopDebug clears m_DebugBurnInRunning, which ends this loop and also breaks out of
            // the step loop in DoTestPlanSlot.
            while (m_DebugBurnInRunning && (m_ActiveSession.Status == enSessionStatus.Running))
            {
                bool res = true;
                res = DoTestPlanSlot(m_ActiveSession, true);

                // Failure or stop clears the running flags at once. m_DebugSession is cleared only
                // by the normal exit below or by the next DoBurnIn.
                if (res == false || m_StopRequested == true || m_DebugBurnInRunning == false)
                {
                    m_StopRequested = false;
                    m_BurnInRunning = false;
                    m_DebugBurnInRunning = false;
                    return false;
                }

                m_ActiveSession.NextSlot();
                UpdateDisplay();
            }

            m_StopRequested = false;
            m_BurnInRunning = false;
            m_DebugBurnInRunning = false;
            m_DebugSession = false;
            return true;
        }

        /// <summary>
        /// Sets both flags so the running debug session stops after its current step, because
        /// DoTestPlanSlot checks them after each step.
        /// </summary>
        public void StopDebug()
        {
            m_DebugBurnInRunning = false;
            m_StopRequested = true;
        }


        /// <summary>
        /// Reads the file written by SaveSessionLoading and places a new DUT on the shelf for each
        /// entry with a non-empty PF and serial. Index i goes to SubRackA while i is below its
        /// shelf count, and to SubRackB at i minus that count otherwise. This matches the save
        /// layout when SubRackA has NUM_SHELVES/2 shelves. The semaphore shows Ready, then Loaded
        /// once any DUT with a PF is placed. Nothing happens if the file does not exist.
        /// </summary>
        public void ReloadLastRackSession()
        {
            ShowSemaphoreStatus(enSessionStatus.Ready);

            if (System.IO.File.Exists(m_LastRackSessionFile) == true)
            {
                XmlSerializer x = new XmlSerializer(typeof(BurninSessionLoading));
                FileStream fs = new FileStream(m_LastRackSessionFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                BurninSessionLoading B = (BurninSessionLoading)x.Deserialize(fs);
                fs.Close();
                int index = -1;

                for (int i = 0; i < B.PF.Length; i++)
                {
                    if (B.PF[i] != null && B.PF[i] != "" && B.Serial[i] != "")
                    {
                        DUT S = new DUT(B.PF[i], B.Serial[i]);

                        if (S.PF != "")
                        {
                            ShowSemaphoreStatus(enSessionStatus.Loaded);
                        }

                        S.OEMSerialNumber = B.OEMSerialNumber[i];
                        S.MAC_Address = B.MAC[i];
                        S.WiFi_MAC_Address = B.WIFIMAC[i];
                        S.ManufacturerSerialNumber = B.MSN[i];

                        string val = S.SerialNumber;

                        // Bracketed parts of the serial become subpart serials. For example,
                        // "X[A][B]" is cut to "[A][B]" and split on ']' into "[A", "[B", "", which
                        // gives subparts "A", "B" and an empty last entry.
                        if (val.Contains('['))
                        {
                            val = val.Remove(0, val.IndexOf('['));
                            string[] splitresult = val.Split(']');
                            foreach (string s in splitresult)
                            {
                                string ss;
                                ss = s.Replace("[", "");
                                ss = ss.Replace("]", "");
                                S.SubpartSerials.Add(ss);
                            }
                        }

                        index = -1;

                        if (i < m_BurnInRack.SubRackA.Shelves.Count)
                        {
                            if (m_BurnInRack.SubRackA.Shelves.Count > i)
                            {
                                m_BurnInRack.SubRackA.Shelves[i].DUT = S;
                                // int.TryParse leaves index at 0 when the stored text is not a
                                // number, and "-1" gives -1.
                                int.TryParse(B.LastSlotPass[i], out index);
                                m_BurnInRack.SubRackA.Shelves[i].LastSlotPassindex = index;
                            }
                        }
                        else
                        {
                            if (m_BurnInRack.SubRackB.Shelves.Count > i - m_BurnInRack.SubRackA.Shelves.Count)
                            {
                                m_BurnInRack.SubRackB.Shelves[i - m_BurnInRack.SubRackA.Shelves.Count].DUT = S;
                                int.TryParse(B.LastSlotPass[i], out index);
                                m_BurnInRack.SubRackB.Shelves[i - m_BurnInRack.SubRackA.Shelves.Count].LastSlotPassindex = index;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Saves every session. SaveSessionLog itself skips sessions with no DUT or an empty serial
        /// number.
        /// </summary>
        public void SaveSessionLogs()
        {
            for (int i = 0; i < m_BurnInSessions.Count; i++)
            {
                BurnInSession S = m_BurnInSessions[i];

                SaveSessionLog(S);
            }
        }


        /// <summary>
        /// Writes one session's log only when it has a DUT with a serial number. For a PASS session
        /// the message list is cleared first. The save succeeds only when a full path comes back
        /// and the out value reads "OK"; otherwise the out value is shown as the error text.
        /// </summary>
        public void SaveSessionLog(BurnInSession S)
        {
            if (S != null)
            {
                if (S.DUT != null)
                {
                    if (S.DUT.SerialNumber != "")
                    {
                        if (S.Status == enSessionStatus.PASS)
                            if (S.IRISSessionMessages != null)
                                S.IRISSessionMessages.Clear();

                        DisplayMessage("Saving Session Log ...");

                        S.AlwaysPass = this.AlwaysPASS;
                        string tempfilename;
                        string tempfullfilename = S.SaveSessionLog(m_StopRequested, this.DBInputFolder, S, out tempfilename, areXmlEncrypted);

                        if (tempfullfilename != "" && tempfilename == "OK")
                        {
                            DisplayMessage("Session Log saved in file: " + tempfullfilename);
                        }
                        else
                        {
                            DisplayMessage("Save error, unable to save file!" + tempfullfilename + " " + tempfilename);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs the active slot of S step by step and returns whether it passed. Callers pass
        /// m_ActiveSession, because the checks use that field while the steps run on S. It returns
        /// true without running when the shelf is empty and m_SkipEmptyShelves is set, or outside
        /// debug mode when the slot index is at or below LastGoodSlotIndex, which is how a resumed
        /// session skips slots it already passed. A slot that runs and passes moves
        /// LastGoodSlotIndex up to it.
        /// </summary>
        public bool DoTestPlanSlot(BurnInSession S, bool CloseCommManager)
        {
            bool rtc = true;
            // Reset here so m_SystemFAIL afterwards describes only this slot; DoBurnIn reads it
            // straight after the call.
            m_SystemFAIL = false;
            if (m_StopRequested == true) return false;

            if (m_ActiveSession != null)
            {
                if ((m_ActiveSession.DUT == null) && (this.m_SkipEmptyShelves == true))
                {
                    return true;
                }

                if (S.ActiveSlot != null)
                {
                    DoDeactivateSwitches();
                    DoInitializeSwitches();

                    if ((m_DebugSession == false) && (m_ActiveSession.ActiveSlotIndex <= m_ActiveSession.LastGoodSlotIndex)) return true;

                    m_ActiveSession.StartStopWatch();

                    if (CloseCommManager == true)
                    {
                        if (m_AmpPTECommunicationManager != null) m_AmpPTECommunicationManager.ClearEntities();
                    }

                    if (rtc == true)
                    {
                        // Runs the current step, then S.NextStep() moves to the next one. The loop
                        // ends when it returns false, when a step fails, or when a debug run is
                        // stopped.
                        do
                        {
                            if (m_StopRequested == false)
                            {
                                rtc = DoTestPlanStep2(S);
                            }

                            // Lets the UI handle pending messages between steps, so a Stop button
                            // can set m_StopRequested during a long slot.
                            Application.DoEvents();

                            if (m_StopRequested == true)
                            {
                                rtc = false;
                            }

                            if (rtc == false)
                            {
                                // Outside debug mode a failure sets the status to SYSTEMFAIL,
                                // FAIL, or STOPPED when the user asked to stop. Debug mode leaves
                                // the status unchanged.
                                if (m_DebugSession == false)
                                {
                                    if (m_SystemFAIL == true)
                                        S.Status = enSessionStatus.SYSTEMFAIL;
                                    else
                                        S.Status = (m_StopRequested == false) ? enSessionStatus.FAIL : enSessionStatus.STOPPED;
                                }
                                else if (m_DebugSession == true)
                                {
                                    break;
                                }
                                break;
                            }

                            if (m_DebugSession == true && m_DebugBurnInRunning == false) break;

                            if (m_StopRequested == true)
                            {
                                if (m_AmpPTECommunicationManager != null) m_AmpPTECommunicationManager.ClearEntities();

                                return false;
                            }
                        }
                        while (S.NextStep());
                    }

                    // Set for the power-down phase and cleared once it ends.
                    pause_interrupt_check = true;

                    if (rtc == true)
                    {
                        if (m_DebugSession == false || (m_DebugSession == true && m_DebugBurnInRunning == true))
                        {
                            // On success the slot's power supply is switched off. If that fails,
                            // the slot's result becomes false.
                            rtc = DoDeactivatePowerSupplyForSlot(S);
                            DoDeactivateSwitches();
                        }
                    }
                    else
                    {
                        // After a failure, MEZZO DUTs get their fan test and reset run, and then
                        // all power and generator outputs are forced off.
                        if (S.DUT.Family == enDUTFamily.MEZZO)
                        {
                            DoMEZZO_FanTest(S, true);
                            DoMezzo_Reset(S, true);
                        }

                        if (m_AmpPTECommunicationManager != null) m_AmpPTECommunicationManager.ClearEntities();
                        DoDeactivatePowerSupplyForSlot(S);
                        DoForcePowerOFF(S);
                        DoForceAllPSUGenOutputOFF(S);
                        DoDeactivateSwitches();
                    }

                    pause_interrupt_check = false;

                    if (m_ActiveSession != null)
                    {
                        m_ActiveSession.StopStopWatch();
                    }
                }


                // If S has no active slot, the steps are skipped but rtc stays true, so the
                // current index is still recorded as the last good slot.
                UpdateDisplay();

                // A stop always reports failure, even when the slot's steps had passed.
                if (m_StopRequested == true)
                {
                    rtc = false;
                }
                else
                {
                    if (rtc == true)
                    {
                        if (m_ActiveSession != null) m_ActiveSession.LastGoodSlotIndex = m_ActiveSession.ActiveSlotIndex;
                    }
                }

                return rtc;
            }

            else return false;
        }


        /// <summary>
        /// Loop variant of DoTestPlanSlot with the same skip rules, step loop, status changes and
        /// LastGoodSlotIndex update. Differences: the communication manager is always cleared
        /// before the steps, switches are not reset, and power is not switched off after a pass.
        /// After a failure, FAT2, FAT2B, ABRAMUSFALCONE and PACIFICEUROPE DUTs get
        /// DoCheck4ChAlarms.
        /// </summary>
        public bool DoTestPlanSlotLoop(BurnInSession S, bool CloseCommManager)
        {
            bool rtc = true;
            m_SystemFAIL = false;
            if (m_StopRequested == true) return false;

            if (m_ActiveSession != null)
            {
                if ((m_ActiveSession.DUT == null) && (this.m_SkipEmptyShelves == true))
                {
                    return true;
                }

                if (S.ActiveSlot != null)
                {
                    if ((m_DebugSession == false) && (m_ActiveSession.ActiveSlotIndex <= m_ActiveSession.LastGoodSlotIndex)) return true;

                    m_ActiveSession.StartStopWatch();

                    if (m_AmpPTECommunicationManager != null) m_AmpPTECommunicationManager.ClearEntities();

                    if (rtc == true)
                    {
                        do
                        {
                            if (m_StopRequested == false)
                            {
                                rtc = DoTestPlanStep2(S);
                            }

                            Application.DoEvents();

                            if (m_StopRequested == true)
                            {
                                rtc = false;
                            }

                            if (rtc == false)
                            {
                                if (m_DebugSession == false)
                                {
                                    // Outside debug mode the communication entities are cleared as
                                    // soon as a step fails, before the status is set.
                                    if (m_AmpPTECommunicationManager != null) m_AmpPTECommunicationManager.ClearEntities();

                                    if (m_SystemFAIL == true)
                                        S.Status = enSessionStatus.SYSTEMFAIL;
                                    else
                                        S.Status = (m_StopRequested == false) ? enSessionStatus.FAIL : enSessionStatus.STOPPED;
                                }
                                else if (m_DebugSession == true)
                                {
                                    break;
                                }
                                break;
                            }

                            if (m_DebugSession == true && m_DebugBurnInRunning == false) break;

                            if (m_StopRequested == true)
                            {
                                return false;
                            }
                        }
                        while (S.NextStep());
                    }

                    pause_interrupt_check = true;

                    // The alarm check runs only after a failed or stopped slot, with
                    // pause_interrupt_check set around it.
                    if (rtc == false)
                    {
                        if (S.DUT.Family == enDUTFamily.FAT2 ||
                        S.DUT.Family == enDUTFamily.FAT2B ||
                        S.DUT.Family == enDUTFamily.ABRAMUSFALCONE ||
                        S.DUT.Family == enDUTFamily.PACIFICEUROPE)
                            DoCheck4ChAlarms(S);
                    }
                    pause_interrupt_check = false;

                    if (m_ActiveSession != null) m_ActiveSession.StopStopWatch();
                }

                UpdateDisplay();

                // As in DoTestPlanSlot, a stop forces false, and only a passed slot moves
                // LastGoodSlotIndex forward.
                if (m_StopRequested == true)
                {
                    rtc = false;
                }
                else
                {
                    if (rtc == true)
                    {
                        if (m_ActiveSession != null) m_ActiveSession.LastGoodSlotIndex = m_ActiveSession.ActiveSlotIndex;
                    }
                }

                return rtc;
            }

            else return false;
        }

        public void InitializeMatrices()
        {

        }


        private void DoDeactivateSwitches()
        {
            return;
        }


        private void DoInitializeSwitches()
        {
            return;
        }


  
    }

}
