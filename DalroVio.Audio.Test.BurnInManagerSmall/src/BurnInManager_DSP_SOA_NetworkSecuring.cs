/*
 * Drives the DUT's DSP and SOA consoles over telnet for three burn-in steps: writing a fixed eFuse
 * sequence and checking each echoed report, reading the firmware version, and setting the output
 * impedance. Each step parses the active step's command string and finds the DUT address in one of
 * three ways: from the communication manager, from the fixed static address if it answers a ping,
 * or from a DHCP lease through GetDUTIPfromDHCP. It then opens a telnet session on port 14159 for
 * the DSP or 14160 for the SOA. Replies are split into lines, gathered into a list and polled
 * every 100 ms until the expected text appears, a per-step timeout passes or StopRequested is set.
 * Progress goes to DisplayMessage and to the session's ActionDetail with UpdateDisplay; in most
 * failure paths the step's IRISFailureDescription is set as well.
 */
using DalroVio.Audio.Test.Measurement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    partial class BurnInManager
    {
        #region EM-DSP
        /// <summary>
        /// Returns true only when a lease string splits on '/' into exactly three fields, and puts
        /// the trimmed first field in the out parameter; in every other case the address is left
        /// empty and the result is false. The timeout is in milliseconds and defaults to 60 s.
        /// noMessage only suppresses the opening display line, not the lookup itself.
        /// </summary>
        public bool GetDUTIPfromDHCP(BurnInSession S, out string Garsalin_IPAddress, bool noMessage = false, int timeout = 60000)
        {
            // Asks the local DHCP helper for the DUT's lease ("ip/mac/..."), as DoCheck4ChAlarms
            // does, until one is given, the timeout ends or a stop is requested.
            Garsalin_IPAddress = "";
            if (!noMessage)
                DisplayMessage("Looking for DUT IP address on DHCP...");
            string lease = "";
            // Starts the timeout that TimeoutTimerElapsed reports on in the loop condition below,
            // so the wait is measured from this call and not from any earlier step that used the
            // same timer.
            SetTimeoutTimer(timeout);
            while (!TimeoutTimerElapsed && (lease == "") && (!StopRequested))
                lease = DoGetFirstDHCPLease(S, "Garsalin");
            // After a timeout or stop with no lease, "" splits into a single empty field, so the
            // length check fails and false is returned. A lease of the form "a/b/c" gives three
            // fields and an address of "a".
            string[] leases = lease.Split('/');
            if (leases.Length != 3)
                return false;
            // Only the first field is used; the other two fields of the lease are checked for
            // presence by the count above but otherwise ignored.
            Garsalin_IPAddress = leases[0].Trim();
            return true;
        }
        #endregion

        #region Check EFUSE
        /// <summary>
        /// Burns the fixed eFuse sequence into the selected CPU. It first reads back the last
        /// register written; if that register already holds the completed value, it returns true
        /// without writing. Otherwise it sends each write in turn and requires an eight-line report
        /// matching that write before sending the next. It returns false on a malformed command
        /// string, when no address or console prompt is found, on any unconfirmed or unparsable
        /// reply, or on any exception.
        /// </summary>
        public bool DoMEZZO_Securing(BurnInSession S)
        {
            // Field 0 is the step keyword and field 1 the CPU name. Splitting on both ',' and '|'
            // lets either separator be used in the step definition.
            string[] commanSplitted = S.ActiveStep.CommandString.Split(',', '|');
            string msg = "";
            // Needs at least the keyword, CPU and a path field; an optional fourth field sets the
            // IP mode.
            if (commanSplitted.Length < 3)
            {
                msg = "Securing command string uncompleted";
                // Failure reporting pattern used throughout: the step record gets the text for the
                // test log, DisplayMessage shows it, and ActionDetail with UpdateDisplay puts it
                // on the session status.
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
            // The CPU name is used case-sensitively: only exactly "SOA" selects the SOA port and
            // extra delays, while its lower-case form builds the prompt text searched for in the
            // console banner.
            string CPU = commanSplitted[1];
            string SecurePath = commanSplitted[2];
            string IPMode = "Static";
            // IP mode is taken only when exactly four fields are given; extra fields leave it at
            // Static.
            if (commanSplitted.Length == 4)
            {
                IPMode = commanSplitted[3];
            }
            msg = "Mezzo Securing command: looking for device...";
            DisplayMessage(msg);
            m_ActiveSession.ActionDetail = msg;
            UpdateDisplay();

            // Any exception from address parsing, telnet creation, reads or writes lands in the
            // catch at the end, which reports only the exception message and returns false.
            try
            {
                // Each entry is "writeefuse address value bankWordAddress unlock"; SecuringCommand
                // splits these and the reply check below compares against those parts.
                string[] economySecuring = new string[] { "writeefuse 401f4690 5d494191 29 3e77",
                                                          "writeefuse 401f46a0 41e6c87e 2a 3e77",
                                                          "writeefuse 401f46b0 4acb382e 2b 3e77",
                                                          "writeefuse 401f46c0 247e04e3 2c 3e77",
                                                          "writeefuse 401f4460 00000001 06 3e77",
                                                          "writeefuse 401f4450 00000002 05 3e77",
                                                          "writeefuse 401f4460 00003000 06 3e77",
                                                          "writeefuse 401f4400 00800000 00 3e77",
                                                          "writeefuse 401f4460 00400000 06 3e77",
                                                          "writeefuse 401f4460 00080000 06 3e77",
                                                          "writeefuse 401f4460 04000000 06 3e77",
                                                          "writeefuse 401f4600 3a56c95d 20 3e77",
                                                          "writeefuse 401f4460 08000000 06 3e77",
                                                          "writeefuse 401f4460 00000010 06 3e77"};
                // Read-back commands paired by index with the writes above; only the last one is
                // used, as the already-secured check.
                string[] economySecuringCheck = new string[] { "dump 401f4690",
                                                               "dump 401f46a0",
                                                               "dump 401f46b0",
                                                               "dump 401f46c0",
                                                               "dump 401f4460",
                                                               "dump 401f4450",
                                                               "dump 401f4460",
                                                               "dump 401f4400",
                                                               "dump 401f4460",
                                                               "dump 401f4460",
                                                               "dump 401f4460",
                                                               "dump 401f4600",
                                                               "dump 401f4460",
                                                               "dump 401f4460"};
                // Empty means not yet resolved. The checks below fill it from the communication
                // manager first, then from the static address, then from DHCP.
                string Garsalin_IPAddress = "";
                
                // The manager is consulted only when it exists and holds at least one remote
                // entity; otherwise resolution goes straight to the ping and DHCP fallback.
                if ((m_AmpPTECommunicationManager != null) && (m_AmpPTECommunicationManager.RemoteEntities.Count > 0))
                {
                    // With exact-serial checking the DUT serial must be registered, otherwise the
                    // address stays empty and the static or DHCP fallback is used.
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            Garsalin_IPAddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            Garsalin_IPAddress = "";
                        }
                    }
                    else
                    {
                        // Without exact-serial checking the first known device is taken, whatever
                        // its serial.
                        Garsalin_IPAddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }
                // The address is still empty here when there is no manager, no known entity, or,
                // with exact-serial checking, no entity for this DUT's serial.
                if (Garsalin_IPAddress == "")
                {
                    // The static address is tried only when the communication manager gave no
                    // address; no ping reply forces Dynamic even if Static was requested.
                    if (DoPingStatic(IPAddress.Parse("192.168.10.109")) == false)
                    {
                        IPMode = "Dynamic";
                        msg = "Mezzo Network: force DHCP use because ping on 192.168.10.109 is not responding!";
                        S.ActiveStep.IRISFailureDescription = msg;
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                    }
                    // Static is used only when the ping answered and the step asked for Static
                    // (the default). A step that gives "Dynamic" as its fourth field goes to DHCP
                    // even when the static address answers.
                    if (IPMode == "Static")
                    {
                        Garsalin_IPAddress = "192.168.10.109";
                    }
                    else
                    {
                        // DHCP lookup with its default 60 s limit and its own display message; on
                        // failure the step ends before any telnet connection is made.
                        if (!GetDUTIPfromDHCP(S, out Garsalin_IPAddress, false)) // DOTH 60s
                        {
                            msg = "Securing error: device not found on DHCP";
                            S.ActiveStep.IRISFailureDescription = msg;
                            DisplayMessage(msg);
                            m_ActiveSession.ActionDetail = msg;
                            UpdateDisplay();
                            return false;
                        }
                        msg = "Securing force DHCP use because ping on 192.168.10.109 is not responding!";
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                    }
                }

                // Telnet port for the DSP console; any CPU value other than "SOA", including a
                // misspelt one, connects here.
                int DSPPort = 14159;
                // DSP and SOA consoles listen on different telnet ports; any CPU other than "SOA"
                // uses the DSP port.
                if (CPU == "SOA") { DSPPort = 14160; }
                // The connection is opened to whichever address was resolved above, as a plain
                // string; a bad address surfaces as an exception caught by the outer handler.
                TelnetConnection telnet = new TelnetConnection(Garsalin_IPAddress, DSPPort);
                msg = "Securing " + CPU + ": establish Telnet connection @ :" + Garsalin_IPAddress.ToString();
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                // A 2.5 s wait before the first read gives the console time to send its banner and
                // prompt; the SOA gets 0.5 s more. The other steps in this file wait only 0.5 s
                // here.
                Thread.Sleep(2500);
                if (CPU == "SOA") { Thread.Sleep(500); }
                // Two reads are joined because the banner and prompt may arrive in separate
                // chunks; the prompt is the lower-case CPU name followed by "$".
                string echoString = telnet.Read() + telnet.Read(); // telnet establish 141.592
                // The raw banner is shown unfiltered so an unexpected prompt can be seen in the
                // log when the check below fails.
                msg = echoString;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                // For CPU "DSP" the banner must contain "dsp$", for "SOA" it must contain "soa$".
                // A console for the other CPU on the wrong port does not match, so the step fails.
                if (echoString.Contains(CPU.ToLower() + "$"))
                {
                    msg = "Securing " + CPU + ": target connected";
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                }
                else
                {
                    msg = "Securing " + CPU + " error: correct target not found!";
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    return false;
                }

                // counterFound counts accepted reply lines and commandCounter numbers commands in
                // the progress messages; both are reused by the write loop after being reset.
                int counterFound = 0;
                int commandCounter = 0;
                // Reads back 0x401f4460, the register written last in the sequence, to decide
                // whether a previous run already finished securing.
                string checkSoaOpertated = economySecuringCheck[(economySecuringCheck.Length - 1)];
                // Set to the array length, 14, so the pre-check progress line reads "sending
                // command14", numbered like the write it checks.
                commandCounter = economySecuringCheck.Length;
                msg = "Check Securing " + CPU + ": sending command" + commandCounter.ToString();
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                telnet.WriteLine(checkSoaOpertated); // send read command
                SecuringCommand securing = new SecuringCommand(checkSoaOpertated);
                // Each wait is followed by Application.DoEvents so Windows Forms messages keep
                // being processed while this method holds the thread.
                Thread.Sleep(500);
                System.Windows.Forms.Application.DoEvents();
                if (CPU == "SOA") { Thread.Sleep(500); }
                System.Windows.Forms.Application.DoEvents();
                Boolean dspProcessed = false;
                counterFound = 0;
                // Lines from several reads are gathered here because one reply may arrive split
                // across reads; the search below always runs over the whole list.
                List<string> resultSet = new List<string>();
                // The already-secured check gets 10 s, far less than the 60 s allowed for each
                // write.
                DateTime timeOut = DateTime.Now.AddSeconds(10);
                while (DateTime.Now < timeOut && dspProcessed == false && StopRequested == false)
                {
                    // Each read is split on '\n' with empty entries dropped, so blank lines never
                    // take a slot in the line count tested below.
                    string[] myResult = telnet.Read().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    resultSet.AddRange(myResult);
                    // Searching starts only once two lines have arrived, as the echoed command and
                    // the dump line itself.
                    if (resultSet.Count >= 2)
                    {
                        // Takes the first line that mentions the register address, which may be
                        // the echoed "dump" command or the dump result.
                        var rig = resultSet.FindIndex(t => t.Contains("0x401f4460"));
                        if (rig >= 0 && resultSet.Count >= (rig + 1))
                        {
                            // The already-secured state is recognised by this exact value; any
                            // other value, or no reply in 10 s, goes on to write all fuses.
                            if (resultSet[rig].Contains("VAL:0x0c483011")) { counterFound++; }
                            // A match returns true at once, so none of the writes below are sent
                            // and the step counts as passed.
                            if (counterFound == 1)
                            {
                                dspProcessed = true;
                                msg = "Check Securing " + CPU + ": operation already completed, Securing will be skipped";
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return true;
                            }
                        }
                    }
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                // An unmatched or missing read-back is not a failure: it is only reported, and the
                // full write sequence follows.
                if (dspProcessed == false)
                {
                    msg = "Check Securing " + CPU + ": not completed!";
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                }
                // Counters are reset so the pre-check does not carry over into the write loop.
                counterFound = 0;
                commandCounter = 0;
                // Writes are sent strictly in array order, one at a time; the next one is sent
                // only after the current one has been confirmed, so a failure stops the sequence
                // part-way.
                foreach (var economySecuringCommand in economySecuring)
                {
                    commandCounter++;
                    msg = "Securing " + CPU + ": sending command" + commandCounter.ToString();
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    telnet.WriteLine(economySecuringCommand); // send write command
                    // SecuringCommand splits the current entry into the address, value,
                    // bankWordAddress and unlock parts that the report checks below compare
                    // against.
                    securing = new SecuringCommand(economySecuringCommand);
                    Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    if (CPU == "SOA") { Thread.Sleep(500); }
                    System.Windows.Forms.Application.DoEvents();
                    dspProcessed = false;
                    counterFound = 0;
                    // A new list for each command keeps the report of the previous write from
                    // being matched against this one.
                    resultSet = new List<string>();
                    // Each fuse write gets up to 60 s to produce its full eight-line report.
                    timeOut = DateTime.Now.AddSeconds(60);
                    while (DateTime.Now < timeOut && dspProcessed == false && StopRequested == false)
                    {
                        string[] myResult = telnet.Read().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        resultSet.AddRange(myResult);
                        if (resultSet.Count >= 8)
                        {
                            // A complete reply is the header and seven lines after it; each one
                            // that matches the sent command adds one to counterFound, and only all
                            // eight accepted counts as written.
                            var rig = resultSet.FindIndex(t => t == "Current shadow memory:");
                            // FindIndex returns the first header, so the index must leave room for
                            // the seven lines that follow before any of them is read.
                            if (rig >= 0 && resultSet.Count >= (rig + 8))
                            {
                                // Always true once FindIndex matched the exact header, so the
                                // header itself is the first of the eight accepted lines.
                                if (resultSet[rig] == "Current shadow memory:") { counterFound++; }
                                // The line after the header must name the written address and mark
                                // the pre-write shadow state.
                                if ((resultSet[rig + 1].Contains(securing.address)) && (resultSet[rig + 1].Contains("SHADOW PRE WRITE"))) { counterFound++; }
                                if (resultSet[rig + 2] == "Writing EFUSE:") { counterFound++; }
                                if ((resultSet[rig + 3].Contains("Address ")) && (resultSet[rig + 3].Contains(securing.address))) { counterFound++; }
                                if (resultSet[rig + 4].Contains("Value "))
                                {
                                    // Exactly one space is required between the label and the
                                    // value. A line such as "Value 0x1" splits into two parts and
                                    // is compared, while a second space would give three parts,
                                    // leave the line uncounted and end in the per-command timeout.
                                    string[] result = resultSet[rig + 4].Split(' ');
                                    if (result.Length == 2)
                                    {
                                        long sendvalue = 0;
                                        long readvalue = 0;
                                        try
                                        {
                                            // Values are compared as numbers, so leading zeros or
                                            // case in the echoed hex do not matter.
                                            sendvalue = Int64.Parse(securing.value.ToUpper(), System.Globalization.NumberStyles.HexNumber);
                                            // Sent "00000001" and read "0x1" both parse to 1 and
                                            // count as a match. Text that is not hex throws, which
                                            // fails the step at once instead of waiting for the
                                            // timeout.
                                            readvalue = Int64.Parse(result[1].Replace("0x", "").ToUpper(), System.Globalization.NumberStyles.HexNumber);
                                            if ( sendvalue == readvalue) { counterFound++; }
                                        }
                                        catch(Exception ex)
                                        {
                                            msg = "Securing " + CPU + " error: command " + commandCounter.ToString() + "not completed, wrong value received " + ex.Message;
                                            S.ActiveStep.IRISFailureDescription = msg;
                                            DisplayMessage(msg);
                                            m_ActiveSession.ActionDetail = msg;
                                            UpdateDisplay();
                                            // Closing pattern used on every exit after the
                                            // connection is made: close only a connected session,
                                            // then drop the reference.
                                            if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                                            telnet = null;
                                            return false;
                                        }
                                    }
                                }
                                // The bank word address is compared as a number too: "06" sent and
                                // "0x6" read both give 6.
                                if (resultSet[rig + 5].Contains("BankWordAddress "))
                                {
                                    string[] result = resultSet[rig + 5].Split(' ');
                                    if (result.Length == 2)
                                    {
                                        long sendbankaddress = 0;
                                        long readbankaddress = 0;
                                        try
                                        {
                                            sendbankaddress = Int64.Parse(securing.bankWordAddress.ToUpper(), System.Globalization.NumberStyles.HexNumber);
                                            readbankaddress = Int64.Parse(result[1].Replace("0x", "").ToUpper(), System.Globalization.NumberStyles.HexNumber);
                                            if (sendbankaddress == readbankaddress) { counterFound++; }
                                        }
                                        catch (Exception ex)
                                        {
                                            msg = "Securing " + CPU + " error: command " + commandCounter.ToString() + "not completed, wrong bank address received" + ex.Message;
                                            S.ActiveStep.IRISFailureDescription = msg;
                                            DisplayMessage(msg);
                                            m_ActiveSession.ActionDetail = msg;
                                            UpdateDisplay();
                                            if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                                            telnet = null;
                                            return false;
                                        }
                                    }
                                }
                                // The unlock part is compared as a substring, not numerically, so
                                // its text must appear in the reply exactly as sent.
                                if ((resultSet[rig + 6].Contains("Unlock ")) && (resultSet[rig + 6].Contains(securing.unlock))) { counterFound++; }
                                // The last line must name the address, carry a " VAL:" field and
                                // mark the post-write shadow state; the written value itself is
                                // not checked on this line.
                                if (((resultSet[rig + 7].Contains(securing.address)) && resultSet[rig + 7].Contains(" VAL:")) && (resultSet[rig + 7].Contains("lsb SHADOW POST WRITE"))) { counterFound++; }
                                // Only when all eight checks have added one is this command marked
                                // done, which ends the reading loop and lets the next command be
                                // sent.
                                if (counterFound == 8)
                                {
                                    dspProcessed = true;
                                    msg = "Securing " + CPU + ": sending command" + commandCounter.ToString() + " completed";
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                }
                            }
                        }
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    // Any command not confirmed within its timeout or after a stop request ends
                    // the sequence, leaving the remaining fuses unwritten.
                    if (dspProcessed == false) // Payload command not found
                    {
                        msg = "Securing " + CPU + " error: command " + commandCounter.ToString() + "not completed!";
                        S.ActiveStep.IRISFailureDescription = msg;
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                        if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                        telnet = null;
                        return false;
                    }
                } // next command

                // Reached only after all fourteen writes have been confirmed in order.
                msg = "Securing " + CPU + " command completed";
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                telnet = null;
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception text is recorded, so the log does not show which command was
                // in progress when it was thrown.
                msg = ex.Message;
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
        }
        #endregion

        #region Check DSP, check version and firmware
        /// <summary>
        /// Checks that the DUT's console answers and reports a firmware version. The address is
        /// resolved as in the securing step, then the step connects to the console, checks the
        /// prompt and sends "ver". It returns true when a line containing the upper-case CPU name
        /// followed by " v" arrives within 10 s, and false otherwise.
        /// </summary>
        public bool DoMEZZO_NetworkCheck(BurnInSession S)
        {
            string[] commanSplitted = S.ActiveStep.CommandString.Split(',', '|');
            string msg = "";
            if (commanSplitted.Length < 3)
            {
                msg = "NetworkCheck command string uncompleted";
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
            // Static is the default mode; only a failed ping switches it to Dynamic.
            string IPMode = "Static";
            // The length checks here can never be true together with the three-field minimum
            // above, so IPMode stays Static unless ping fails, and CPU is set only with exactly
            // three fields.
            if (commanSplitted.Length == 2)
            {
                IPMode = commanSplitted[1];
            }
            // DSP is the default console when the third field is absent.
            string CPU = "DSP";
            if (commanSplitted.Length == 3)
            {
                CPU = commanSplitted[2];
            }
            msg = "Mezzo NetworkCheck: looking for device...";
            DisplayMessage(msg);
            m_ActiveSession.ActionDetail = msg;
            UpdateDisplay();

            try
            {
                string Garsalin_IPAddress = "";
                if ((m_AmpPTECommunicationManager != null) && (m_AmpPTECommunicationManager.RemoteEntities.Count > 0))
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            Garsalin_IPAddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            Garsalin_IPAddress = "";
                        }
                    }
                    else
                    {
                        Garsalin_IPAddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }
                if (Garsalin_IPAddress == "")
                {
                    // When the static address answers, this is reported as a working DSP before
                    // the telnet check, although the connection below may still fail.
                    if (DoPingStatic(IPAddress.Parse("192.168.10.109")) == false)
                    {
                        IPMode = "Dynamic";
                        msg = "Mezzo NetworkCheck: force DHCP use because ping on 192.168.10.109 is not responding!";
                        S.ActiveStep.IRISFailureDescription = msg;
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                    }
                    else
                    {
                        msg = "Mezzo NetworkCheck: ping on 192.168.10.109 is responding, DSP is working!";
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                    }
                    // With IPMode left at Static by the checks above, a responding ping always
                    // leads to the static address here.
                    if (IPMode == "Static")
                    {
                        Garsalin_IPAddress = "192.168.10.109";
                    }
                    else
                    {
                        // The DHCP lookup runs only after a failed ping, and a failed lookup ends
                        // the step before any telnet connection.
                        if (!GetDUTIPfromDHCP(S, out Garsalin_IPAddress, false)) // DOTH 60s
                        {
                            msg = "Mezzo NetworkCheck error: device not found on DHCP, check DSP or ethernet connection";
                            S.ActiveStep.IRISFailureDescription = msg;
                            DisplayMessage(msg);
                            m_ActiveSession.ActionDetail = msg;
                            UpdateDisplay();
                            return false;
                        }
                        msg = "Mezzo NetworkCheck force DHCP use because ping on 192.168.10.109 is not responding! DSP is already in Dynamic IP";
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                    }
                }

                int DSPPort = 14159;
                if (CPU == "SOA") { DSPPort = 14160; }
                TelnetConnection telnet = new TelnetConnection(Garsalin_IPAddress, DSPPort);
                msg = "Mezzo NetworkCheck " + CPU + ": establish Telnet connection @ :" + Garsalin_IPAddress.ToString();
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                // Only 0.5 s is allowed here for the banner, plus 0.5 s for the SOA, against 2.5 s
                // in the securing step.
                Thread.Sleep(500);
                if (CPU == "SOA") { Thread.Sleep(500); }
                string echoString = telnet.Read() + telnet.Read(); // telnet establish 141.592
                msg = echoString;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                // The lower-case prompt must appear in the first two reads; otherwise the step
                // fails and suggests reprogramming through J-Link.
                if (echoString.Contains(CPU.ToLower() + "$"))
                {
                    msg = "Mezzo NetworkCheck " + CPU + ": target connected and working";
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    // "ver" is sent twice, 100 ms apart, to improve the chance that one reply is
                    // captured.
                    telnet.WriteLine("ver");
                    Thread.Sleep(100);
                    telnet.WriteLine("ver");
                    Thread.Sleep(500);
                    System.Windows.Forms.Application.DoEvents();
                    if (CPU == "SOA") { Thread.Sleep(500); }
                    System.Windows.Forms.Application.DoEvents();
                    Boolean dspProcessed = false;
                    List<string> resultSet = new List<string>();
                    // The version reply must arrive within 10 s of the two "ver" commands.
                    DateTime timeOut = DateTime.Now.AddSeconds(10);
                    while (DateTime.Now < timeOut && dspProcessed == false && StopRequested == false)
                    {
                        string[] myResult = telnet.Read().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        resultSet.AddRange(myResult);
                        // The whole accumulated list is rescanned after every read, so a version
                        // line that arrived in an earlier read is still found.
                        for (int rig = 0; rig < resultSet.Count; rig++)
                        {
                            // The version line is matched by upper-case CPU name plus " v", while
                            // the prompt check uses lower case.
                            if (resultSet[rig].Contains(CPU + " v"))
                            {
                                dspProcessed = true;
                                // Only lower-case "soa" and "dsp" are removed from the shown line,
                                // which strips the prompt text while the upper-case CPU name
                                // before the version stays.
                                msg = "Mezzo NetworkCheck " + CPU + ": found version " + resultSet[rig].Replace("soa","").Replace("dsp","");
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                break;
                            }
                        }
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    // No version line within 10 s, or a stop request, closes the session and fails
                    // the step.
                    if (dspProcessed == false)
                    {
                        msg = "Mezzo NetworkCheck " + CPU + ": FW version not found!";
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                        if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                        telnet = null;
                        return false;
                    }
                }
                else
                {
                    msg = "Mezzo NetworkCheck " + CPU + " error: correct target not found! Try to program again via JLink";
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    return false;
                }
                // Success needs both the prompt and a version line; the version text is only
                // displayed, never compared with an expected value.
                msg = "Mezzo NetworkCheck " + CPU + " command completed";
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                telnet = null;
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
        }
        #endregion

        #region EMDSP set impedance
        /// <summary>
        /// Sets the amplifier load impedance through the SOA console. It maps the step's value to a
        /// "setimp" command, resolves the DUT address, checks the console prompt, sends the command
        /// and returns true when a prompt comes back within 10 s.
        /// </summary>
        public bool DoMEZZO_SetImpedance(BurnInSession S)
        {
            string[] commanSplitted = S.ActiveStep.CommandString.Split(',', '|');
            string msg = "";
            if (commanSplitted.Length < 2)
            {
                msg = "SetImpedance command string uncompleted";
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
            // Default used when no recognised value is given; it is sent unchanged as the console
            // command.
            string impValue = "8OHM";
            // Only with exactly two fields is the value mapped; an unrecognised value or more
            // fields sends the raw "8OHM" text as the command.
            if (commanSplitted.Length == 2)
            {
                // Matching is exact and case-sensitive, so "8ohm" or "8 OHM" falls through and the
                // default text is sent.
                switch (commanSplitted[1])
                {
                    case "8OHM":
                        {
                            impValue = "setimp 8";
                            break;
                        }
                    case "4OHM":
                        {
                            impValue = "setimp 4";
                            break;
                        }
                    case "2OHM":
                        {
                            impValue = "setimp 2";
                            break;
                        }
                }
            }
            try
            {
                // Resolution here uses only the communication manager and DHCP; there is no ping
                // of the static address.
                string Garsalin_IPAddress = "";
                msg = "Mezzo SetImpedance: looking for device...";
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                if ((m_AmpPTECommunicationManager != null) && (m_AmpPTECommunicationManager.RemoteEntities.Count > 0))
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            Garsalin_IPAddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            Garsalin_IPAddress = "";
                        }
                    }
                    else
                    {
                        Garsalin_IPAddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }
                }
                // No static-address fallback here: without a manager address the step depends on
                // DHCP lookup only.
                if (Garsalin_IPAddress == "")
                {
                    // A failed DHCP lookup ends the step before any connection is made.
                    if (!GetDUTIPfromDHCP(S, out Garsalin_IPAddress, false)) // DOTH 60s
                    {
                        msg = "Mezzo SetImpedance error: device not found on DHCP, check DSP or ethernet connection";
                        S.ActiveStep.IRISFailureDescription = msg;
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        UpdateDisplay();
                        return false;
                    }
                    msg = "Mezzo SetImpedance force DHCP use because ping on 192.168.10.109 is not responding! DSP is already in Dynamic IP";
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                }
                // Impedance is always set through the SOA console, whatever the step names.
                int DSPPort = 14160;
                string CPU = "SOA";
                TelnetConnection telnet = new TelnetConnection(Garsalin_IPAddress, DSPPort);
                msg = "Mezzo SetImpedance " + CPU + ": establish Telnet connection @ :" + Garsalin_IPAddress.ToString();
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                // CPU is fixed to SOA, so both waits always run, 1 s in total before the banner is
                // read.
                Thread.Sleep(500);
                if (CPU == "SOA") { Thread.Sleep(500); }
                string echoString = telnet.Read() + telnet.Read(); // telnet establish 141.592
                msg = echoString;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                // The prompt must contain "soa$" in the first two reads, or the step fails without
                // sending the command.
                if (echoString.Contains(CPU.ToLower() + "$"))
                {
                    msg = "Mezzo SetImpedance " + CPU + ": target connected and working";
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    // The mapped command is sent once; unlike the version check, it is not
                    // repeated.
                    telnet.WriteLine(impValue);
                    Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                    if (CPU == "SOA") { Thread.Sleep(500); }
                    System.Windows.Forms.Application.DoEvents();
                    Boolean dspProcessed = false;
                    List<string> resultSet = new List<string>();
                    // Up to 10 s is allowed for a prompt after the command.
                    DateTime timeOut = DateTime.Now.AddSeconds(10);
                    while (DateTime.Now < timeOut && dspProcessed == false && StopRequested == false)
                    {
                        string[] myResult = telnet.Read().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        resultSet.AddRange(myResult);
                        // Any line with the prompt counts, wherever it appears in the gathered
                        // list, including one that arrives before the command's own output.
                        for (int rig = 0; rig < resultSet.Count; rig++)
                        {
                            // The command is taken as done when a prompt comes back; the reply
                            // text itself is not checked.
                            if (resultSet[rig].Contains(CPU.ToLower() + "$"))
                            {
                                dspProcessed = true;
                                msg = "Mezzo SetImpedance " + impValue;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                break;
                            }
                        }
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    // On timeout or stop, every gathered line is shown in turn. ActionDetail is
                    // overwritten for each line, so it ends up holding the last line received.
                    if (dspProcessed == false)
                    {
                        msg = "Mezzo SetImpedance error...";
                        DisplayMessage(msg);
                        m_ActiveSession.ActionDetail = msg;
                        for (int rig = 0; rig < resultSet.Count; rig++)
                        {
                            DisplayMessage(resultSet[rig]);
                            m_ActiveSession.ActionDetail = resultSet[rig];
                        }
                        UpdateDisplay();
                        if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                        telnet = null;
                        return false;
                    }
                }
                else
                {
                    // No prompt in the banner means the wrong or an unresponsive console.
                    msg = "Mezzo SetImpedance " + CPU + " error: correct target not found! Try to program again via JLink";
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                    telnet = null;
                    return false;
                }
                // Success confirms only that the console returned a prompt, not that the impedance
                // changed.
                msg = "Mezzo SetImpedance " + CPU + " command completed";
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                if ((telnet != null) && (telnet.IsConnected == true)) { telnet.Close(); }
                telnet = null;
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
        }
        #endregion
    }
}
