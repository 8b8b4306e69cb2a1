/*
 * Keeps track of which DUT sits in which burn-in shelf and turns that shelf layout into burn-in
 * sessions. AppendDUT and EmptyDUT turn a scanned shelf code into a place in semi-rack A or B of
 * m_BurnInRack, and store or clear the DUT there. PrepareBurnInSessions then walks the shelves and
 * loads each DUT's test plan through GetTestPlanForDUT. It copies the scanned identity into the
 * plan's DUT, holds each semi-rack to a single power-supply setting, and can require, through
 * CheckRoutingOriented and GetNewestFiles, a passed report from the previous routing phase.
 * DisplayMessage removes control characters from a message and sends it to the session, the log
 * file and the message event. ConnectionsCount adds up per-port use for each shelf and saves the
 * counters as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.UtilityBoards;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace DalroVio.Audio.Test.BurnInManagerSmall
    {
    public partial class BurnInManager
        {

        //add a DUT in the specified shelf position
        public void AppendDUT(string ShelfID,
                              string DUT_ID,
                              string OEM_SN, bool EnterOEM,
                              string MAC, bool EnterMAC,
                              string ManufacturerSerialNumber, bool EnterMPN, List<String> SMCSerials)
            {

            try
                {
                // The scan is split on spaces: with a space, the first token is the family and
                // SerialNum stays empty for the DUT built below. Without a space, the whole
                // trimmed scan is the serial and the family comes from the default test plan name.
                string Family = "";
                string SerialNum = "";
                if (DUT_ID.Contains(" "))
                    {
                    string[] strArray = DUT_ID.Split(' ');
                    Family = strArray[0];
                    }
                else
                    {
                    //Family is the 'Default Testplan' as sel in configuration
                    Family = m_DefaultTestPlan;
                    // A scan with only a serial cannot be resolved without a default plan, so the
                    // method shows an error and stops before any shelf is touched.
                    if (m_DefaultTestPlan == "")
                        {
                        MessageBox.Show("PTE Manager error: unable to use only serial value, the 'default testplan' is undefined!");
                        return;
                        }

                    //Remove xml extension as not needed
                    Family = m_DefaultTestPlan.Replace(".xml", "");

                    //The value scanned is the serial number
                    SerialNum = DUT_ID.Trim();
                    }



                // Only the family, serial, MAC, OEM serial and manufacturer serial are set here;
                // the Enter flags and SMCSerials passed to this overload are not read.
                DUT d = new DUT(Family, SerialNum);
                d.MAC_Address = MAC;
                d.OEMSerialNumber = OEM_SN;
                d.ManufacturerSerialNumber = ManufacturerSerialNumber;
                int shelfindex = 1;
                // Characters 1 and 2 of the shelf code hold the shelf number, so "S05..." parses
                // to 5. A failed TryParse sets shelfindex to 0, which the range check rejects. A
                // code shorter than three characters throws in Substring, and the empty catch
                // below swallows it, so nothing changes.
                int.TryParse(ShelfID.Substring(1, 2), out shelfindex);
                if ((shelfindex < 1) || shelfindex > NUM_SHELVES)
                    {
                    MessageBox.Show("PTE Manager error: wrong shelf index (" + shelfindex.ToString() + ")! CFP system configured for " + NUM_SHELVES.ToString() + " shelves");
                    return;
                    }

                // Shelf numbers above half of NUM_SHELVES go to semi-rack B and are renumbered
                // from 1. With 8 shelves, shelf 6 becomes B shelf 2, stored at Shelves[1]. With 1
                // shelf, every valid number stays in A.
                BurnInSubRack subrack = m_BurnInRack.SubRackA;
                if (NUM_SHELVES > 1 && shelfindex > (NUM_SHELVES / 2))
                    {
                    subrack = m_BurnInRack.SubRackB;
                    shelfindex -= (NUM_SHELVES / 2);
                    }
                // Placing the new DUT replaces any DUT already on that shelf without a warning.
                subrack.Shelves[shelfindex - 1].DUT = d;
                subrack.Shelves[shelfindex - 1].LastSlotPassindex = -1; //for restart from saved file
                }

            catch (Exception ex)
                {

                }


            }
        /// <summary>
        /// Works like the overload above, but also stores the SMC serials and the boxing part and
        /// serial numbers on the DUT. It does not reset the shelf's LastSlotPassindex.
        /// </summary>
        public void AppendDUT(string ShelfID,
                              string DUT_ID,
                              string OEM_SN, bool EnterOEM,
                              string MAC, bool EnterMAC,
                              string ManufacturerSerialNumber, bool EnterMPN, List<String> SMCSerials, List<String> PartNumbers, List<String> SerialNumbers)
            {

            try
                {
                string Family = "";
                string SerialNum = "";
                if (DUT_ID.Contains(" "))
                    {
                    string[] strArray = DUT_ID.Split(' ');
                    Family = strArray[0];
                    }
                else
                    {
                    //Family is the 'Default Testplan' as sel in configuration
                    Family = m_DefaultTestPlan;
                    if (m_DefaultTestPlan == "")
                        {
                        MessageBox.Show("PTE Manager error: unable to use only serial value, the 'default testplan' is undefined!");
                        return;
                        }

                    //Remove xml extension as not needed
                    Family = m_DefaultTestPlan.Replace(".xml", "");

                    //The value scanned is the serial number
                    SerialNum = DUT_ID.Trim();
                    }



                DUT d = new DUT(Family, SerialNum);
                d.MAC_Address = MAC;
                d.OEMSerialNumber = OEM_SN;
                d.ManufacturerSerialNumber = ManufacturerSerialNumber;
                // Only SMCSerials is tested for null. When it is set, PartNumbers and
                // SerialNumbers are enumerated as well. Any exception falls to the catch below,
                // which leaves the shelf unchanged because d is assigned to it only at the end.
                if (SMCSerials != null)
                    {
                    foreach (String s in SMCSerials)
                        d.SubpartSerials.Add(s);
                    foreach (String s in PartNumbers)
                        d.BoxingPartNumbers.Add(s);
                    foreach (String s in SerialNumbers)
                        d.BoxingSerialNumbers.Add(s);
                    }

                int shelfindex = 1;
                // The same shelf-number parse as the other overload: characters 1 and 2 of the
                // code, and 0 when they are not numeric.
                int.TryParse(ShelfID.Substring(1, 2), out shelfindex);
                if ((shelfindex < 1) || shelfindex > NUM_SHELVES)
                    {
                    MessageBox.Show("PTE Manager error: wrong shelf index (" + shelfindex.ToString() + ")! CFP system configured for " + NUM_SHELVES.ToString() + " shelves");
                    return;
                    }

                BurnInSubRack subrack = m_BurnInRack.SubRackA;
                if (NUM_SHELVES > 1 && shelfindex > (NUM_SHELVES / 2))
                    {
                    subrack = m_BurnInRack.SubRackB;
                    shelfindex -= (NUM_SHELVES / 2);
                    }
                // Unlike the first overload, the shelf's LastSlotPassindex keeps whatever value it
                // held before.
                subrack.Shelves[shelfindex - 1].DUT = d;
                }

            catch (Exception ex)
                { }

            }

        //remove the DUT from the specified shelf position
        public void EmptyDUT(string ShelfID)
            {
            try
                {
                DUT d = new DUT();
                int shelfindex = 1;
                // The parsed number only acts as a range gate here. The shelf is then found by
                // comparing the whole code with each shelf's BarCode, not by its position.
                int.TryParse(ShelfID.Substring(1, 2), out shelfindex);
                if ((shelfindex >= 1) && (shelfindex <= NUM_SHELVES))
                    {
                    BurnInSubRack subrack = m_BurnInRack.SubRackA;

                    // Semi-rack A is searched first, and B only when no shelf in A has this
                    // BarCode. A code matching neither leaves both racks untouched.
                    if (m_BurnInRack.SubRackA.Shelves.Find(p => p.BarCode == ShelfID) != null)
                        {
                        int shelfA = m_BurnInRack.SubRackA.Shelves.FindIndex(p => p.BarCode == ShelfID);
                        subrack.Shelves[shelfA].DUT = null;
                        }
                    else
                        {
                        subrack = m_BurnInRack.SubRackB;
                        if (m_BurnInRack.SubRackB.Shelves.Find(p => p.BarCode == ShelfID) != null)
                            {
                            int shelfB = m_BurnInRack.SubRackB.Shelves.FindIndex(p => p.BarCode == ShelfID);
                            subrack.Shelves[shelfB].DUT = null;
                            }
                        }
                    }

                }
            catch (Exception ex)
                {


                }

            }

        //clear the DUT lists associated to each shelf
        public void EmptyAllShelves()
            {
            // Clears every shelf in both semi-racks in one call on the rack object.
            m_BurnInRack.EmptyAll();
            }

        //try to stop the burn-in operation (emergency stop immediately)
        public void DoEmergencyStop(bool DoFail)
            {
            // The stop request is set before the running check, so it is recorded even when no
            // burn-in is active.
            m_StopRequested = true;

            if (m_BurnInRunning)
                {
                // Sessions are sent to STOPAllNotPassedSessions only when a burn-in is running and
                // the caller asked for failure; otherwise they are left as they are.
                if (DoFail)
                    STOPAllNotPassedSessions();
                }


            // Both the normal and the debug running flags are cleared whatever their state was, so
            // later checks of either flag see the run as ended.
            m_BurnInRunning = false;
            m_DebugBurnInRunning = false;
            }

        //try to stop the burn-in operation (doing all sequence stop before)
        public void DoManualStop(bool DoFail)
            {
            // The steps here are the same as in DoEmergencyStop: record the stop request, fail
            // sessions that have not passed if asked to, then clear both running flags.
            m_StopRequested = true;


            if (m_BurnInRunning)
                {
                if (DoFail)
                    STOPAllNotPassedSessions();
                }


            m_BurnInRunning = false;
            m_DebugBurnInRunning = false;
            }

        //display the 'msg' text on the information panel in real time (the message is logged also)
        public void DisplayMessage(string msg)
            {
            // msg must not be null. The test lists every code below 32 except tab (9), line feed
            // (10) and carriage return (13), the same set the loop below replaces, so the copy is
            // made only when a replacement will happen.
            if (msg.Contains('\0') || msg.Contains('\x1') || msg.Contains('\x2') || msg.Contains('\x3') || msg.Contains('\x4') || msg.Contains('\x5') ||
               msg.Contains('\x6') || msg.Contains('\a') || msg.Contains('\b') || msg.Contains((char)0xB) || msg.Contains((char)0xC) || msg.Contains((char)0xE) ||
               msg.Contains((char)0xF) || msg.Contains((char)0x10) || msg.Contains((char)0x11) || msg.Contains((char)0x12) || msg.Contains((char)0x13) || msg.Contains((char)0x14) ||
               msg.Contains((char)0x15) || msg.Contains((char)0x16) || msg.Contains((char)0x17) || msg.Contains((char)0x18) || msg.Contains((char)0x19) || msg.Contains((char)0x1A) ||
               msg.Contains((char)0x1B) || msg.Contains((char)0x1C) || msg.Contains((char)0x1D) || msg.Contains((char)0x1E) || msg.Contains((char)0x1F))
                {
                char[] chars = msg.ToArray();
                for (int n = 0; n < chars.Length; n++)
                    {
                    // Each listed control code becomes a space, so "A\aB" is shown as "A B". Tab
                    // and line breaks are kept so that multi-line messages keep their layout.
                    if ((chars[n] < 32) && (chars[n] != '\t') && (chars[n] != '\n') && (chars[n] != '\r'))
                        {
                        chars[n] = ' ';
                        }

                    }
                msg = new string(chars);
                }
            // A message of exactly "." is not stored in the session or the log, but it is still
            // raised through OnMessageEvent below.
            if (msg != ".")
                {
                if (m_ActiveSession != null)
                    {
                    m_ActiveSession.AppendSessionMessage(DateTime.Now, msg);
                    }
                // Each log line is "[timestamp] message" with a newline, flushed right away so the
                // file is current even if the program stops later.
                if (LogFileStream != null)
                    {
                    //generate the log file    
                    LogFileStream.Write("[" + DateTime.Now.ToString(TimeStamp.TestPlanDateTimeFormat) + "] " + msg + "\n");
                    LogFileStream.Flush();
                    }

                }
            // The event is raised on the calling thread with the cleaned message, after it has
            // been logged.
            if (OnMessageEvent != null)
                {
                //if available notify the event to the main thread
                OnMessageEvent(this, msg);
                }
            }





        /// <summary>
        /// Raises BurnInDisplayTick and then waits briefly, giving the handler time to signal
        /// manualResetEventUpdateDisplay before the caller goes on.
        /// </summary>
        private void UpdateDisplay()
            {
            if (BurnInDisplayTick != null)
                {
                // The event is reset before the tick is raised, so a signal left from an earlier
                // tick does not end this wait early.
                manualResetEventUpdateDisplay.Reset();
                BurnInDisplayTick(this, new EventArgs());
                // The wait ends after at most 20 ms, signalled or not, so a slow or silent handler
                // never blocks the caller longer than that.
                manualResetEventUpdateDisplay.WaitOne(20);
                }
            }

        //generate the list of burn-in sessions associated to the actual rack configuration
        public void PrepareBurnInSessions()
            {
            BurnInRackShelf currentShelf = null;
            TestPlan currentTestPlan = null;
            DUT currentDUT = null;
            // The session list and the loaded-DUT count are rebuilt from scratch on each call.
            m_BurnInSessions.Clear();
            m_LoadedDUTs = 0;

            // There are three layouts. A single shelf uses only SubRackA shelf 0. With
            // DontAlternateSemiRacks, all A shelves come first and then all B shelves. Otherwise A
            // and B shelves alternate. The order of m_BurnInSessions follows that walk:
            // A0,A1,…,B0,B1,… or A0,B0,A1,B1,….
            if (NUM_SHELVES == 1)
                {
                //get the test plan name associated to the first DUT
                currentShelf = m_BurnInRack.SubRackA.Shelves[0];
                currentDUT = currentShelf.DUT;
                currentTestPlan = GetTestPlanForDUT(currentDUT);
                // With recovery turned off (0), every shelf visited has its last passed slot
                // cleared to -1, including shelves without a DUT.
                if (RecoveryFromLastSessionSlotPass == 0)
                    currentShelf.LastSlotPassindex = -1;
                if (currentTestPlan != null)
                    {
                    // GetTestPlanForDUT returns null for a null DUT, so a non-null plan means the
                    // shelf has a DUT.
                    if (currentShelf.DUT != null)
                        {
                        currentTestPlan.DUT.SerialNumber = currentShelf.DUT.SerialNumber;
                        currentTestPlan.DUT.PF = currentShelf.DUT.PF;
                        // In the single-shelf layout, the OEM serial, MAC and manufacturer serial
                        // are copied only when the plan's DUT asks for them. The multi-shelf
                        // layouts copy all of them every time, along with SubpartSerials.
                        if (currentTestPlan.DUT.EnterOemSn)
                            currentTestPlan.DUT.OEMSerialNumber = currentShelf.DUT.OEMSerialNumber;
                        if (currentTestPlan.DUT.EnterMAC)
                            {
                            currentTestPlan.DUT.MAC_Address = currentShelf.DUT.MAC_Address;
                            if (currentTestPlan.DUT.Family == enDUTFamily.FP20005)
                                currentTestPlan.DUT.WiFi_MAC_Address = currentShelf.DUT.WiFi_MAC_Address;
                            }
                        if (currentTestPlan.DUT.EnterMPN)
                            currentTestPlan.DUT.ManufacturerSerialNumber = currentShelf.DUT.ManufacturerSerialNumber;
                        // Only DUTs with a non-empty serial are counted and checked against
                        // routing. A DUT with an empty serial still gets a session below but is
                        // not included in m_LoadedDUTs.
                        if (currentTestPlan.DUT.SerialNumber != "")
                            {
                            // A failed routing check returns at once. Sessions added before this
                            // point stay in m_BurnInSessions, and this DUT gets no session.
                            if (ForceSequentialPhase == 1)
                                if (CheckRoutingOriented(currentShelf.DUT.PF, currentShelf.DUT.SerialNumber, currentTestPlan.DUT) == false)
                                    return;
                            m_LoadedDUTs++;
                            }

                        }
                    // The shelf now holds the plan's DUT, which carries the copied identity. The
                    // session also receives currentDUT, the DUT object that was on the shelf
                    // before this swap.
                    currentShelf.DUT = currentTestPlan.DUT;
                    BurnInSession s = new BurnInSession(currentShelf, currentDUT, currentTestPlan);
                    s.Status = enSessionStatus.Loaded;
                    m_BurnInSessions.Add(s);
                    // LastPF ends up holding the PF of the last session that was added.
                    if (currentTestPlan.DUT.PF != LastPF)
                        LastPF = currentTestPlan.DUT.PF;
                    }
                }
            else
                {
                if (DontAlternateSemiRacks)
                    {
                    // Runs over all A shelves before any B shelf. Each half holds NUM_SHELVES / 2
                    // shelves.
                    for (int index = 0; index < NUM_SHELVES / 2; index++)
                        {
                        //get the test plan name associated to the first DUT
                        currentShelf = m_BurnInRack.SubRackA.Shelves[index];
                        currentDUT = currentShelf.DUT;
                        currentTestPlan = GetTestPlanForDUT(currentDUT);
                        // Recovery handling matches the single-shelf layout: with
                        // RecoveryFromLastSessionSlotPass at 0, each visited shelf restarts from
                        // slot -1.
                        if (RecoveryFromLastSessionSlotPass == 0)
                            currentShelf.LastSlotPassindex = -1;

                        if (currentTestPlan != null)
                            {
                            if (currentShelf.DUT != null)
                                {
                                currentTestPlan.DUT.SerialNumber = currentShelf.DUT.SerialNumber;
                                currentTestPlan.DUT.PF = currentShelf.DUT.PF;
                                currentTestPlan.DUT.OEMSerialNumber = currentShelf.DUT.OEMSerialNumber;
                                currentTestPlan.DUT.MAC_Address = currentShelf.DUT.MAC_Address;
                                if (currentTestPlan.DUT.Family == enDUTFamily.FP20005)
                                    currentTestPlan.DUT.WiFi_MAC_Address = currentShelf.DUT.WiFi_MAC_Address;
                                currentTestPlan.DUT.ManufacturerSerialNumber = currentShelf.DUT.ManufacturerSerialNumber;
                                currentTestPlan.DUT.SubpartSerials = currentShelf.DUT.SubpartSerials;
                                if (currentTestPlan.DUT.SerialNumber != "")
                                    {
                                    // Each semi-rack takes the supply voltage of the first DUT it
                                    // loads, for as long as its setting is AUTO. This method never
                                    // sets it back to AUTO, so a value taken in an earlier call
                                    // still applies.
                                    if (currentTestPlan.DUT.PowerSupply != m_ActualSupplyVoltageSemirackA)
                                        {
                                        if (m_ActualSupplyVoltageSemirackA == enDUTVoltage.AUTO)
                                            {
                                            //first time that a DUT is installed in semi rack A, let's save its power supply selection
                                            m_ActualSupplyVoltageSemirackA = currentTestPlan.DUT.PowerSupply;
                                            }
                                        else
                                            {
                                            //new PSU selection mismatch, we cannot proceed!
                                            MessageBox.Show("POWER SUPPLY MISMATCH!", "Power Supply NOT Compatible. Cannot Load DUT", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            // A mismatch ends preparation here. Shelves after this
                                            // one get no session, and sessions already built
                                            // remain in the list.
                                            return;
                                            }
                                        }
                                    // The routing check runs only after the power-supply check has
                                    // passed, so a DUT with the wrong voltage is rejected before
                                    // its routing file is read.
                                    if (ForceSequentialPhase == 1)
                                        if (CheckRoutingOriented(currentShelf.DUT.PF, currentShelf.DUT.SerialNumber, currentTestPlan.DUT) == false)
                                            return;
                                    m_LoadedDUTs++;
                                    }
                                }
                            currentShelf.DUT = currentTestPlan.DUT;
                            BurnInSession s = new BurnInSession(currentShelf, currentDUT, currentTestPlan);
                            s.Status = enSessionStatus.Loaded;
                            m_BurnInSessions.Add(s);
                            if (currentTestPlan.DUT.PF != LastPF)
                                LastPF = currentTestPlan.DUT.PF;

                            }
                        }

                    // The second pass covers semi-rack B, with B's own power-supply setting
                    // checked in the same way as A's.
                    for (int index = 0; index < NUM_SHELVES / 2; index++)
                        {
                        //get the test plan name associated to the first DUT
                        currentShelf = m_BurnInRack.SubRackB.Shelves[index];
                        currentDUT = currentShelf.DUT;
                        currentTestPlan = GetTestPlanForDUT(currentDUT);
                        if (RecoveryFromLastSessionSlotPass == 0)
                            currentShelf.LastSlotPassindex = -1;

                        if (currentTestPlan != null)
                            {
                            if (currentShelf.DUT != null)
                                {
                                currentTestPlan.DUT.SerialNumber = currentShelf.DUT.SerialNumber;
                                currentTestPlan.DUT.PF = currentShelf.DUT.PF;
                                currentTestPlan.DUT.OEMSerialNumber = currentShelf.DUT.OEMSerialNumber;
                                currentTestPlan.DUT.MAC_Address = currentShelf.DUT.MAC_Address;
                                if (currentTestPlan.DUT.Family == enDUTFamily.FP20005)
                                    currentTestPlan.DUT.WiFi_MAC_Address = currentShelf.DUT.WiFi_MAC_Address;
                                currentTestPlan.DUT.ManufacturerSerialNumber = currentShelf.DUT.ManufacturerSerialNumber;
                                currentTestPlan.DUT.SubpartSerials = currentShelf.DUT.SubpartSerials;
                                if (currentTestPlan.DUT.SerialNumber != "")
                                    {
                                    // Semi-rack B's voltage is tracked apart from A's, so the two
                                    // halves may run different supplies, but each half holds to
                                    // one.
                                    if (currentTestPlan.DUT.PowerSupply != m_ActualSupplyVoltageSemirackB)
                                        {
                                        if (m_ActualSupplyVoltageSemirackB == enDUTVoltage.AUTO)
                                            {
                                            //first time that a DUT is installed in semi rack B, let's save its power supply selection
                                            m_ActualSupplyVoltageSemirackB = currentTestPlan.DUT.PowerSupply;
                                            }
                                        else
                                            {
                                            //new PSU selection mismatch, we cannot proceed!
                                            MessageBox.Show("POWER SUPPLY MISMATCH!", "Power Supply NOT Compatible. Cannot Load DUT", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return;
                                            }
                                        }
                                    if (ForceSequentialPhase == 1)
                                        if (CheckRoutingOriented(currentShelf.DUT.PF, currentShelf.DUT.SerialNumber, currentTestPlan.DUT) == false)
                                            return;
                                    m_LoadedDUTs++;
                                    }
                                }
                            currentShelf.DUT = currentTestPlan.DUT;

                            BurnInSession s = new BurnInSession(currentShelf, currentDUT, currentTestPlan);
                            s.Status = enSessionStatus.Loaded;
                            m_BurnInSessions.Add(s);
                            if (currentTestPlan.DUT.PF != LastPF)
                                LastPF = currentTestPlan.DUT.PF;
                            }
                        }
                    }
                else
                    {
                    // Alternating layout: each step handles A shelf i and then B shelf i. The loop
                    // bound comes from m_BurnInRack.NumShelves here and not from NUM_SHELVES.
                    for (int index = 0; index < (m_BurnInRack.NumShelves / 2); index++)
                        {
                        //get the test plan name associated to the first DUT
                        currentShelf = m_BurnInRack.SubRackA.Shelves[index];
                        currentDUT = currentShelf.DUT;
                        currentTestPlan = GetTestPlanForDUT(currentDUT);
                        if (RecoveryFromLastSessionSlotPass == 0)
                            currentShelf.LastSlotPassindex = -1;

                        if (currentTestPlan != null)
                            {
                            if (currentShelf.DUT != null)
                                {
                                currentTestPlan.DUT.SerialNumber = currentShelf.DUT.SerialNumber;
                                currentTestPlan.DUT.PF = currentShelf.DUT.PF;
                                currentTestPlan.DUT.OEMSerialNumber = currentShelf.DUT.OEMSerialNumber;
                                currentTestPlan.DUT.MAC_Address = currentShelf.DUT.MAC_Address;
                                if (currentTestPlan.DUT.Family == enDUTFamily.FP20005)
                                    currentTestPlan.DUT.WiFi_MAC_Address = currentShelf.DUT.WiFi_MAC_Address;
                                currentTestPlan.DUT.ManufacturerSerialNumber = currentShelf.DUT.ManufacturerSerialNumber;
                                currentTestPlan.DUT.SubpartSerials = currentShelf.DUT.SubpartSerials;
                                if (currentTestPlan.DUT.SerialNumber != "")
                                    {
                                    // The power-supply rule is the same as in the other layouts,
                                    // but this layout makes no CheckRoutingOriented call, so
                                    // ForceSequentialPhase has no effect on it.
                                    if (currentTestPlan.DUT.PowerSupply != m_ActualSupplyVoltageSemirackA)
                                        {
                                        if (m_ActualSupplyVoltageSemirackA == enDUTVoltage.AUTO)
                                            {
                                            //first time that a DUT is installed in semi rack A, let's save its power supply selection
                                            m_ActualSupplyVoltageSemirackA = currentTestPlan.DUT.PowerSupply;
                                            }
                                        else
                                            {
                                            //new PSU selection mismatch, we cannot proceed!
                                            MessageBox.Show("POWER SUPPLY MISMATCH!", "Power Supply NOT Compatible. Cannot Load DUT", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return;
                                            }
                                        }
                                    // Counted only after the power-supply check passes; a mismatch
                                    // returns before this increment.
                                    m_LoadedDUTs++;
                                    }
                                }
                            currentShelf.DUT = currentTestPlan.DUT;
                            BurnInSession s = new BurnInSession(currentShelf, currentDUT, currentTestPlan);
                            s.Status = enSessionStatus.Loaded;
                            m_BurnInSessions.Add(s);
                            if (currentTestPlan.DUT.PF != LastPF)
                                LastPF = currentTestPlan.DUT.PF;
                            }
                        //get the test plan name associated to the first DUT
                        currentShelf = m_BurnInRack.SubRackB.Shelves[index];
                        // The B shelf at the same position i is processed right after its A
                        // partner, with its own plan lookup and recovery reset.
                        currentDUT = currentShelf.DUT;
                        currentTestPlan = GetTestPlanForDUT(currentDUT);
                        if (RecoveryFromLastSessionSlotPass == 0)
                            currentShelf.LastSlotPassindex = -1;

                        if (currentTestPlan != null)
                            {
                            if (currentShelf.DUT != null)
                                {
                                currentTestPlan.DUT.SerialNumber = currentShelf.DUT.SerialNumber;
                                currentTestPlan.DUT.PF = currentShelf.DUT.PF;
                                currentTestPlan.DUT.OEMSerialNumber = currentShelf.DUT.OEMSerialNumber;
                                currentTestPlan.DUT.MAC_Address = currentShelf.DUT.MAC_Address;
                                if (currentTestPlan.DUT.Family == enDUTFamily.FP20005)
                                    currentTestPlan.DUT.WiFi_MAC_Address = currentShelf.DUT.WiFi_MAC_Address;
                                currentTestPlan.DUT.ManufacturerSerialNumber = currentShelf.DUT.ManufacturerSerialNumber;
                                currentTestPlan.DUT.SubpartSerials = currentShelf.DUT.SubpartSerials;
                                if (currentTestPlan.DUT.SerialNumber != "")
                                    {
                                    if (currentTestPlan.DUT.PowerSupply != m_ActualSupplyVoltageSemirackB)
                                        {
                                        if (m_ActualSupplyVoltageSemirackB == enDUTVoltage.AUTO)
                                            {
                                            //first time that a DUT is installed in semi rack B, let's save its power supply selection
                                            m_ActualSupplyVoltageSemirackB = currentTestPlan.DUT.PowerSupply;
                                            }
                                        else
                                            {
                                            //new PSU selection mismatch, we cannot proceed!
                                            MessageBox.Show("POWER SUPPLY MISMATCH!", "Power Supply NOT Compatible. Cannot Load DUT", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            return;
                                            }
                                        }
                                    m_LoadedDUTs++;
                                    }
                                }
                            currentShelf.DUT = currentTestPlan.DUT;
                            BurnInSession s = new BurnInSession(currentShelf, currentDUT, currentTestPlan);
                            s.Status = enSessionStatus.Loaded;
                            m_BurnInSessions.Add(s);
                            if (currentTestPlan.DUT.PF != LastPF)
                                LastPF = currentTestPlan.DUT.PF;
                            }
                        }
                    }
                }

            }


        //search the newest file in rack log data connection counter
        public FileInfo[] GetNewestFiles(string Path, string FilePattern)
            {
            // Returns the files in Path that match FilePattern, newest LastWriteTime first. It
            // returns null when nothing matches or when reading the directory throws, for example
            // when the path does not exist.
            try
                {
                DirectoryInfo d = new DirectoryInfo(Path);
                if (d.GetFiles(FilePattern) != null)
                    {
                    if (d.GetFiles(FilePattern).Length > 0)
                        {
                        // The directory is listed again here, so a file created or deleted between
                        // the checks can change the result.
                        return d.GetFiles(FilePattern).OrderByDescending(f => f.LastWriteTime).ToArray();
                        }
                    }
                }
            catch
                {
                }
            return null;
            }

        /// <summary>
        /// Allows a DUT to start only if its newest session report shows a pass in the routing
        /// phase just before this system's phase. The first phase in the routing needs no earlier
        /// report, and every failure shows a message box and returns false.
        /// </summary>
        private bool CheckRoutingOriented(string partNumber, string serialNumber, DUT LoadedDutData)
            {
            bool RetVal = true;
            List<BurnIn_Routing> routingListClass = new List<BurnIn_Routing>();

            //Reading from XML
            try
                {
                // The routing list is read from an XML file named after the DUT's RoutingSelected.
                // Any read or deserialization error makes the check fail.
                XmlSerializer bw = new XmlSerializer(typeof(RoutingListClass));
                FileStream bwTemp = new FileStream("P:\\Env\\Routing\\" + LoadedDutData.RoutingSelected + ".xml", FileMode.Open, FileAccess.Read, FileShare.Read);
                RoutingListClass _routing = (RoutingListClass)bw.Deserialize(bwTemp);
                bwTemp.Close();
                routingListClass = _routing.GetRoutingListClass;

                }
            catch (Exception ex)
                {
                MessageBox.Show("Routing error opening file: " + LoadedDutData.RoutingSelected, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
                }

            //First search the actual wanted index of the current phase in list
            int indexActualPhase = routingListClass.FindIndex(item => item.Phase.ToString() == this.BurnInSystemType);
            // Builds a newline-separated list of every phase in the routing, shown in each error
            // message.
            string strPhasesAvailable = "";
            foreach (BurnIn_Routing brByRating in routingListClass)
                {
                strPhasesAvailable = strPhasesAvailable + brByRating.Phase.ToString() + "\n";
                }
            // A phase missing from the routing gives false. Since -1 fails the > 0 test below,
            // that false is returned without looking for any report.
            if (indexActualPhase == -1)
                {
                //phase not found
                RetVal = false;
                MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + " not found in the list" + "\n\n" + "PHASES REQUIRED:\n" + strPhasesAvailable, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            else
                {
                RetVal = true;
                }
            // Index 0 means this is the first phase, so no earlier report is needed and true is
            // returned. For a routing X, Y, Z with this system at Y (index 1), X is the phase that
            // must have passed.
            if (indexActualPhase > 0)
                {
                //Now get the previous element (so the one immediately above our actual phase)
                string phaseRequired = "";

                // The phase required is the entry directly above this phase in the routing file's
                // order.
                phaseRequired = routingListClass.ElementAt(indexActualPhase - 1).Phase.ToString();


                //search report with same PN and SN to check the Phase
                FileInfo[] newestReport = new FileInfo[0];
                // Report names are matched by part number, then "_", then serial number. With the
                // newest-first order, only the most recent report for this DUT is judged.
                newestReport = GetNewestFiles(this.DUTSessionLogPath, "*" + partNumber + "*_" + serialNumber + "*.xml");
                // A null result (missing directory or read error) and an empty list both count as
                // no earlier report and give false.
                if (newestReport != null)
                    {
                    // From here on only newestReport[0] is tested. An older report for the
                    // required phase does not help if a newer report of a different phase exists.
                    if (newestReport.Length > 0)
                        {
                        if (newestReport == null || newestReport.Length < 1)
                            {
                            //file of the required previous phase report not found
                            MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                                            "No other phase report found" + "\n\n" +
                                            "PHASES REQUIRED:\n" + strPhasesAvailable, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                            }

                        //found report of system with same PN and SN
                        string FileReportName = newestReport[0].FullName;

                        //is that the required report of pahe required?
                        if (!FileReportName.Contains(phaseRequired))
                            {
                            //not contained correct previous phase 
                            MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                                            "Previous PHASE report " + phaseRequired + " NOT FOUND" + "\n\n" +
                                            "PHASES REQUIRED:\n" + strPhasesAvailable + "Found: " + newestReport[0].Name, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            RetVal = false;
                            }
                        else
                            {
                            //is that PASSED
                            if (!newestReport[0].FullName.Contains(enSessionStatus.PASS.ToString()))
                                {
                                //not contained correct previous phase status
                                MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                                                "Previous PHASE report " + phaseRequired + " NOT PASS" + "\n\n" +
                                                "PHASES REQUIRED:\n" + strPhasesAvailable + "Found: " + newestReport[0].Name, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                RetVal = false;
                                }
                            else
                                {
                                //let's deserialize this old report, to check correct phase has been successfully validated
                                BurnInSession bisFound = BurnInSession.LoadXML(FileReportName);
                                // The file name already holds the required phase and the text
                                // PASS. The report is then loaded so that the phase recorded
                                // inside it can be compared with the required phase.
                                if (bisFound == null)
                                    {
                                    //report corrupted. not possible to detect status
                                    MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                                                    "Previous PHASE report " + phaseRequired + " CORRUPTED" + "\n\n" +
                                                    "PHASES REQUIRED:\n" + strPhasesAvailable + "Found: " + newestReport[0].Name, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                    }
                                // The CFPSystemType stored in the report must equal the required
                                // phase text exactly, or the check fails.
                                if (bisFound.CFPSystemType == phaseRequired)
                                    //phase validated. This is what we were expecting.. no need to throw any error
                                    RetVal = true;
                                else
                                    {
                                    //not contained correct previous phase status
                                    MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                                                    "Previous PHASE required " + phaseRequired + "\n" +
                                                    "Found " + bisFound.CFPSystemType + "\n" +
                                                    "\n" +
                                                    "PHASES REQUIRED:\n" + strPhasesAvailable + "Found: " + newestReport[0].Name, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    RetVal = false;
                                    }
                                }
                            }
                        }
                    else
                        {
                        //report file not found               
                        MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                            "No other phase report found" + "\n\n" +
                            "PHASES REQUIRED:\n" + strPhasesAvailable, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        RetVal = false;
                        }
                    }
                else //Report not found
                    {
                    MessageBox.Show("ACTUAL PHASE ->" + this.BurnInSystemType + "\n" +
                        "No other phase report found" + "\n\n" +
                        "PHASES REQUIRED:\n" + strPhasesAvailable, "Sequential Phase Check", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    RetVal = false;
                    }
                }


            // RetVal is true only when this is the first phase or when every test on the newest
            // earlier report passed.
            return RetVal;
            }

        //retrieve the testplan associated to the DUT provided
        private TestPlan GetTestPlanForDUT(DUT D)
            {
            // Returns the test plan loaded for the DUT, or null when there is no DUT, no usable PF
            // or the file cannot be loaded.
            DUT temp = new DUT();
            TestPlan tp = null;
            if (D != null)
                {
                // A DUT with an empty PF gets a plan only in default-plan mode. Without it, null
                // is returned and no message is shown.
                if (D.PF != "" || (D.PF == "" && m_UseDefaultTestPlan))
                    {
                    string TestPlanPathFilename = "";

                    // Outside default mode the plan file is TestPlanPath + PF + ".xml".
                    // TestPlanPath is joined to it directly, so it has to end with a path
                    // separator.
                    if (!m_UseDefaultTestPlan)
                        {
                        string TestPlanFilename = D.PF;
                        TestPlanPathFilename = TestPlanPath + TestPlanFilename + ".xml";
                        }
                    else
                        {
                        // In default mode the DUT's PF is overwritten with the default plan's
                        // name, even if it already had one. With m_DefaultTestPlan "ABC.xml", PF
                        // becomes "ABC" and the file opened is TestPlanPath + "ABC.xml".
                        D.PF = m_DefaultTestPlan.Replace(".xml", "");
                        TestPlanPathFilename = TestPlanPath + m_DefaultTestPlan;
                        }
                    //create a new testplan using the file provided
                    if (File.Exists(TestPlanPathFilename))
                        {
                        // A file that exists but cannot be loaded gives null with no message. Only
                        // a missing file shows the error box below.
                        tp = TestPlan.LoadXML(TestPlanPathFilename);
                        if (tp == null)
                            //error reading test plan file
                            return null;
                        }
                    else
                        {
                        MessageBox.Show("PTEManager error: unable to load TestPlan [" + TestPlanPathFilename + "]");
                        return null;
                        }

                    // A new plan is loaded from disk on each call, so each shelf gets its own
                    // TestPlan and its own plan DUT.
                    return tp; //TestPlan
                    }
                }
            return null;
            }

        //Connections counter per rack
        public void ConnectionsCount(BurnInSession BIS)
            {

            //skip counting empty positions
            if (BIS.TestPlan.Name.Contains("Empty"))
                return;

            try
                {

                // Shelf.Index counts from 1, so ShelfNum counts from 0. Single-port counters are
                // indexed from ShelfNum and paired-port counters from 2 × ShelfNum.
                int ShelfNum = BIS.Shelf.Index - 1;
                //ANALOG INPUTS
                if (BIS.DUT.NumAnalogIn > 0)
                    ConnectionsCounter.AnalogInput[ShelfNum] = ConnectionsCounter.AnalogInput[ShelfNum] + 1;
                // The second input of shelf n is counted at position n + 1, the same position as
                // the first input of the next shelf.
                if (BIS.DUT.NumAnalogIn > 1)
                    ConnectionsCounter.AnalogInput[ShelfNum + 1] = ConnectionsCounter.AnalogInput[ShelfNum + 1] + 1;
                //ANALOG OUTPUTS
                if (BIS.DUT.NumOutputs2Matrix > 1)
                    {
                    // Outputs are counted in pairs: more than one output increments 2×ShelfNum and
                    // 2×ShelfNum+1. With Shelf.Index 3 and three outputs, AnalogOutput[4] through
                    // [7] are incremented.
                    ConnectionsCounter.AnalogOutput[2 * ShelfNum] = ConnectionsCounter.AnalogOutput[2 * ShelfNum] + 1;
                    ConnectionsCounter.AnalogOutput[2 * ShelfNum + 1] = ConnectionsCounter.AnalogOutput[2 * ShelfNum + 1] + 1;

                    }
                if (BIS.DUT.NumOutputs2Matrix > 2)
                    {
                    ConnectionsCounter.AnalogOutput[2 * ShelfNum + 2] = ConnectionsCounter.AnalogOutput[2 * ShelfNum + 2] + 1;
                    ConnectionsCounter.AnalogOutput[2 * ShelfNum + 3] = ConnectionsCounter.AnalogOutput[2 * ShelfNum + 3] + 1;
                    }
                //AES3 inputs
                if (BIS.DUT.NumAESIn > 0)
                    ConnectionsCounter.AES3Input[ShelfNum] = ConnectionsCounter.AES3Input[ShelfNum] + 1;
                if (BIS.DUT.NumAESIn > 1)
                    ConnectionsCounter.AES3Input[ShelfNum + 1] = ConnectionsCounter.AES3Input[ShelfNum + 1] + 1;
                //ETRHERNET FRONT
                if (BIS.DUT.NumEthernetFront > 0)
                    ConnectionsCounter.EthernetFront[2 * ShelfNum] = ConnectionsCounter.EthernetFront[2 * ShelfNum] + 1;
                if (BIS.DUT.NumEthernetFront > 1)
                    ConnectionsCounter.EthernetFront[2 * ShelfNum + 1] = ConnectionsCounter.EthernetFront[2 * ShelfNum + 1] + 1;
                //ETHERNET REAR (distinguish copper from gigabit)
                if ((BIS.DUT.Family == enDUTFamily.FP10000Q) || (BIS.DUT.Family == enDUTFamily.FP14000))
                    {
                    // For the FP10000Q and FP14000 families, rear Ethernet ports are counted in
                    // the Gigabit counters. For other families they go to the EthernetRear
                    // counters.
                    if (BIS.DUT.NumEthernetRear > 0)
                        ConnectionsCounter.Gigabit[2 * ShelfNum] = ConnectionsCounter.Gigabit[2 * ShelfNum] + 1;
                    if (BIS.DUT.NumEthernetRear > 1)
                        ConnectionsCounter.Gigabit[2 * ShelfNum + 1] = ConnectionsCounter.Gigabit[2 * ShelfNum + 1] + 1;
                    }
                else
                    {
                    if (BIS.DUT.NumEthernetRear > 0)
                        ConnectionsCounter.EthernetRear[2 * ShelfNum] = ConnectionsCounter.EthernetRear[2 * ShelfNum] + 1;
                    if (BIS.DUT.NumEthernetRear > 1)
                        ConnectionsCounter.EthernetRear[2 * ShelfNum + 1] = ConnectionsCounter.EthernetRear[2 * ShelfNum + 1] + 1;
                    }
                //RS485
                if (BIS.DUT.NumRs485 > 0)
                    ConnectionsCounter.RS485[ShelfNum] = ConnectionsCounter.RS485[ShelfNum] + 1;
                if (BIS.DUT.NumRs485 > 1)
                    ConnectionsCounter.RS485[ShelfNum + 1] = ConnectionsCounter.RS485[ShelfNum + 1] + 1;

                // After each session the whole counter object is written to m_ConnectionsCounter,
                // replacing the file's contents. If an index goes out of range or the write fails,
                // the catch hides it, and increments made before the failure stay in memory but
                // are not saved.
                XmlSerializer x = new XmlSerializer(typeof(RackConnectionsCounter));
                TextWriter textWriter = new StreamWriter(this.m_ConnectionsCounter);
                x.Serialize(textWriter, ConnectionsCounter);
                textWriter.Flush();
                textWriter.Close();
                }
            catch
                {
                }
            }




        }
    }
