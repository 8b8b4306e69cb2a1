/*
 * Reads and reports hardware alarms from a device under test during a burn-in session, over either
 * a Telnet text console or binary PBus frames. Three Mezzo helpers share one pattern: clear the
 * caller's request and response frames, add one command, send, pause, poll for a reply, and retry
 * up to five times before failing. DoCheck4ChAlarms first polls a local lease service over UDP for
 * the device IP. It then either parses Telnet fault lines or queries four channel-status commands
 * plus a generic status command. Both paths hand an integer list to AlarmsDecripter, which turns
 * it into alarm messages. Failures are written to the active step's IRISFailureDescription, the
 * session's ActionDetail and the display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Ini;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.Measurement;
using System.Security.Principal;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Data;
using DalroVio.Audio.Test.PBus;
using System.Security.Cryptography;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Upper bound on shelves. It is a mutable public static, so any change is seen by every
        /// BurnInManager instance and every caller.
        /// </summary>
        public static int MAX_SHELVES = 64;
        /// <summary>
        /// Callback signature that carries a BOOT_STATUS value when the boot state changes.
        /// </summary>
        public delegate void BootStatusChanged(BOOT_STATUS status);
        public delegate void ShutdownCompleted(bool success);
        public delegate void TestsCompleted(bool success);

        /// <summary>
        /// Splits one space-separated text into five named fields. RemoveEmptyEntries collapses
        /// runs of spaces, so "A  B C D E" still gives five tokens.
        /// </summary>
        private class SecuringCommand
        {
            public string command = "";
            public string address = "";
            public string value = "";
            public string bankWordAddress = "";
            public string unlock = "";

            /// <summary>
            /// Any token count other than exactly five leaves all five fields as empty strings. A
            /// null argument throws on Split.
            /// </summary>
            public SecuringCommand(string securString)
            {
                string[] s = securString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (s.Length == 5)
                {
                    command = s[0];
                    address = s[1];
                    value = s[2];
                    bankWordAddress = s[3];
                    unlock = s[4];
                }
            }
        }

        /// <summary>
        /// Sets or reads the noise-gate state for the measurement type named in type. Returns true
        /// on a confirmed exchange; on read, the result comes back through enable. On failure, msg
        /// and the session's failure fields are set and false is returned. Both frames are passed
        /// by ref and emptied first, so the caller can reuse the same pair across calls.
        /// </summary>
        private bool Mezzo_NoiseGate(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string enable, ref string type)
        {
            PBusMezzoCmd_NoiseGate ng;
            // The type text must be an exact member name of mezzoTypeOfMeas. Enum.Parse sits
            // outside the try block, so an unknown name throws straight to the caller.
            mezzoTypeOfMeas measType = (mezzoTypeOfMeas)Enum.Parse(typeof(mezzoTypeOfMeas), type);
            bool enablingCmd = true; // used for get noise gate status
            // An empty enable selects the read form of the command. Any non-empty text selects a
            // set.
            if (enable != "")
            {
                // Only the exact text "ENABLE" sends 1. "DISABLE" or any other non-empty text
                // sends 0.
                ng = new PBusMezzoCmd_NoiseGate((enable == "ENABLE") ? (byte)1 : (byte)0, measType);
            }
            else
            {
                ng = new PBusMezzoCmd_NoiseGate(measType);
                // The placeholder stays in enable if no reply is ever decoded, so the caller can
                // tell a read that never completed.
                enable = "not read";
                enablingCmd = false; //due to get
            }
            // Clearing first keeps the frame down to this single command, even when the caller
            // reuses a frame that held earlier commands.
            stReq.clearCmd(); //Clears previous messages
            stReq.addCmd(ref ng);

            stResp.clearCmd();
            int iTryCnt = 0;
            // At most five polls with no pending data. Each empty poll also resends the frame when
            // the loop comes round again.
            int MAXTRYCNT = 5;

            do
            {
                try
                {
                    // Send frame, wait a response and then process it
                    pBusTransport.sendFrame(ref stReq);
                    // A 20 ms pause gives the device time to answer before processPendingData is
                    // polled.
                    Thread.Sleep(20);

                    if (pBusTransport.processPendingData())
                    { //raise data received event    
                        List<byte> collectedUnpackedData = new List<byte>();
                        // The new List above is discarded. The decoded bytes are read from the
                        // transport's encapsulation buffer.
                        collectedUnpackedData = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();
                        // A failed decode of a received reply ends the method at once with false,
                        // without retrying.
                        if (stResp.inByteStream(collectedUnpackedData, ref stResp, "MZO"))
                        {
                            /* sent Get for check */
                            if (!enablingCmd)
                            {
                                PBusCmd resCmd = new PBusCmd();
                                // The reply is expected to carry the answer as its first command,
                                // in the same slot the request used.
                                resCmd = stResp.cmds()[0];
                                ng = new PBusMezzoCmd_NoiseGate(ref resCmd);
                                byte val = 0xff;
                                ng.GetData(ref val);
                                // Only a returned byte of 0x01 reads as "ENABLE". Any other value,
                                // including 0, reads as "DISABLE".
                                enable = (val == 0x01) ? "ENABLE" : "DISABLE";
                            }
                            else
                            /* else, sent Set */
                            {
                                msg = "Mezzo Set NoiseGate: " + enable + " " + type;
                                // A set is treated as acknowledged only when the reply command has
                                // the same size as the request command. Any size difference is
                                // reported as a NAK.
                                if (stReq.cmds()[0].size() != stResp.cmds()[0].size())
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                            }
                            // Leaving here with iTryCnt below five means the check after the loop
                            // passes and true is returned.
                            break;
                        }
                        else
                        {
                            msg = "Mezzo NoiseGate command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }
                    }
                    else
                    {
                        // Only an empty poll counts as a try. Decode errors and exceptions return
                        // false straight away.
                        iTryCnt++;
                    }
                }
                catch
                {
                    msg = "Mezzo NoiseGate command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                };
            }
            while (!StopRequested && iTryCnt < MAXTRYCNT);

            // A stop request ends the loop early and is reported as a lost connection, even if
            // fewer than five tries were used.
            if (StopRequested || iTryCnt == MAXTRYCNT)
            {
                msg = "Mezzo NoiseGate command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the fan-alarm value and returns it as decimal text through type. It uses the same
        /// frame handling and five-try limit as the noise-gate helper. Between an empty poll and
        /// the resend it waits an extra 30 ms.
        /// </summary>
        private bool Mezzo_GetFanAlarms(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string type)
        {
            PBusMezzoCmd_FanAlarm fa;
            bool enablingCmd = false;

            fa = new PBusMezzoCmd_FanAlarm();
            // type is overwritten before sending. On any failure path the caller therefore sees
            // "not read" rather than its own input.
            type = "not read";
            stReq.clearCmd(); //Clears previous messages
            stReq.addCmd(ref fa);

            stResp.clearCmd();
            int iTryCnt = 0;
            int MAXTRYCNT = 5;

            do
            {
                try
                {
                    // Send frame, wait a response and then process it
                    pBusTransport.sendFrame(ref stReq);
                    // With the 30 ms back-off below, each empty try takes at least 50 ms. Five
                    // tries give a floor of about 250 ms before the connection is declared lost.
                    Thread.Sleep(20);

                    if (pBusTransport.processPendingData())
                    { //raise data received event    
                        List<byte> collectedUnpackedData = new List<byte>();
                        collectedUnpackedData = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();
                        if (stResp.inByteStream(collectedUnpackedData, ref stResp, "MZO"))
                        {
                            /* sent Get for check */
                            if (!enablingCmd)
                            {
                                PBusCmd resCmd = new PBusCmd();
                                resCmd = stResp.cmds()[0];
                                // The first reply command is wrapped as a fan-alarm command so its
                                // value can be extracted.
                                fa = new PBusMezzoCmd_FanAlarm(ref resCmd);
                                int val = 0;
                                fa.GetValue(ref val);
                                // The integer is passed on unformatted. For example, a value of 6
                                // returns "6", and any bit meaning is left to the caller.
                                type = val.ToString();
                            }
                            else
                            /* else, should be something wrong */
                            {
                                return false;
                            }
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Get Fan Alarms command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }
                    }
                    else
                    {
                        iTryCnt++;
                        // The extra pause only follows an empty poll. A successful decode breaks
                        // out without it.
                        Thread.Sleep(30);
                    }
                }
                catch
                {
                    msg = "Mezzo Get Fan Alarms command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                };
            }
            while (!StopRequested && iTryCnt < MAXTRYCNT);

            // Reaching the try limit or a stop request both yield false with the same
            // no-connection message.
            if (StopRequested || iTryCnt == MAXTRYCNT)
            {
                msg = "Mezzo Get Fan Alarms command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the general-alarm value into type as decimal text. Its send, poll, retry and
        /// failure handling mirror the fan-alarm read, including the "not read" placeholder and the
        /// 30 ms back-off.
        /// </summary>
        private bool Mezzo_GetGeneralAlarms(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string type)
        {
            PBusMezzoCmd_GeneralAlarms ga;
            bool enablingCmd = false;

            ga = new PBusMezzoCmd_GeneralAlarms();
            type = "not read";
            stReq.clearCmd(); //Clears previous messages
            stReq.addCmd(ref ga);

            stResp.clearCmd();
            int iTryCnt = 0;
            int MAXTRYCNT = 5;
            do
            {
                try
                {
                    // Send frame, wait a response and then process it
                    pBusTransport.sendFrame(ref stReq);
                    Thread.Sleep(20);

                    if (pBusTransport.processPendingData())
                    { //raise data received event    
                        List<byte> collectedUnpackedData = new List<byte>();
                        collectedUnpackedData = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();
                        if (stResp.inByteStream(collectedUnpackedData, ref stResp, "MZO"))
                        {
                            /* sent Get for check */
                            if (!enablingCmd)
                            {
                                PBusCmd resCmd = new PBusCmd();
                                resCmd = stResp.cmds()[0];
                                // The general-alarm command is rebuilt from the first reply
                                // command before its value is read.
                                ga = new PBusMezzoCmd_GeneralAlarms(ref resCmd);
                                int val = 0;
                                ga.GetValue(ref val);
                                // As with fan alarms, the raw integer is returned as text with no
                                // decoding here.
                                type = val.ToString();
                            }
                            else
                            /* else, should be something wrong */
                            {
                                return false;
                            }
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Get General Alarms command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }
                    }
                    else
                    {
                        iTryCnt++;
                        Thread.Sleep(30);
                    }
                }
                catch
                {
                    msg = "Mezzo Get General Alarms command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                };
            }
            while (!StopRequested && iTryCnt < MAXTRYCNT);

            if (StopRequested || iTryCnt == MAXTRYCNT)
            {
                msg = "Mezzo Get General Alarms command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects every remaining line of the reader into a new list in file order. An
        /// already-exhausted stream gives an empty list. The reader is left open for the caller to
        /// dispose.
        /// </summary>
        private static void ReadStream(StreamReader reader, out List<string> lines)
        {
            lines = new List<string>();
            while (!reader.EndOfStream)
            {
                string line = reader.ReadLine() ;
                lines.Add(line);
            }
        }

        /// <summary>
        /// Finds the device IP through the lease service, reads its alarm state and reports each
        /// alarm through AlarmsDecripter. True means the readout completed, not that no alarms were
        /// found. Decoded alarms only produce messages and never make this method return false.
        /// </summary>
        public bool DoCheck4ChAlarms(BurnInSession S)
        {
            string msg = "";
            msg = "DoCheck4ChAlarms: looking for device...";
            m_ActiveSession.ActionDetail = msg;
            DisplayMessage(msg);
            string ip = "";
            string lease = "";

            // Arms the session timeout, read here as 60000 ms, which bounds the lease polling loop
            // below.
            SetTimeoutTimer(60000);
            // The loop polls until a lease arrives, the timer elapses or a stop is requested.
            // DoEvents keeps the form responsive while it waits.
            while (!TimeoutTimerElapsed && (lease == "") && (!StopRequested))
            {
                lease = DoGetFirstDHCPLease(S, "Garsalin");
                Application.DoEvents();
            }

            // An empty lease after the loop covers both the timeout and a stop request.
            if (lease == "")
            {
                msg = "DoCheck4ChAlarms error (DHCP lease lookup): unable to retrieve the IP address from external DHCP server";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            // The lease text must split on '/' into exactly three fields. For example, "A /B/C"
            // passes, while "A/B" or "A/B/C/D" fails.
            string[] leases = lease.Split('/');
            if (leases.Length != 3)
            {
                msg = "DoCheck4ChAlarms error (DHCP lease parsing): unable to retrieve the IP address from external DHCP server";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            // Only the first field is used, trimmed of spaces, so "A /B/C" yields "A".
            ip = leases[0].Trim();

            //Check alarms 4/8Ch using telnet 2323 port 
            msg = "Connecting to DUT on IP: " + ip;
            m_ActiveSession.ActionDetail = msg;
            DisplayMessage(msg);
            // Families other than the two NCORE2000 values go through the Telnet console. The two
            // NCORE2000 values go through PBus frames in the else branch.
            if ( (S.DUT.Family != enDUTFamily.NCORE2000)
                && (S.DUT.Family != enDUTFamily.NCORE2000_Cinema) )
            {
                msg = "Starting Telnet connection ...";
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                try
                {
                    // Opens a console session on port 2323. Connection failures throw into the
                    // catch below and return false.
                    TelnetConnection conn = new TelnetConnection(ip, 2323);
                    msg = "DoCheck4ChAlarms: establish Telnet connection @ :" + ip;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);

                    // The 2.5 s pause lets the session settle before the first command is written.
                    Thread.Sleep(2500);

                    /* enable logging */
                    string cmd = "";
                    cmd = "prints on";
                    conn.WriteLine(cmd);
                    // This first read is discarded, so the parsed text holds only output produced
                    // after logging was switched on.
                    string output = conn.Read();

                    // Five one-second waits with a DoEvents after each let the device log about
                    // five seconds of output while the UI keeps updating.
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    Application.DoEvents();

                    // Everything logged during the wait is read in one go and split into lines on
                    // '\n'.
                    string[] tokenInfoMessage = conn.Read().Split('\n');
                    List<int> alarms = new List<int>();
                    foreach (string line in tokenInfoMessage)
                    {
                        // Only lines carrying the fault-print marker are parsed. Every other
                        // console line is ignored.
                        if (line.Contains("ucManager_faultsPrint: "))
                        {
                            string[] parts = line.Split(' ');
                            for (int i = 0; i < parts.Length; i++)
                            {
                                // Each occurrence of the token "active" takes the following token
                                // as an alarm number, so one line can add several entries.
                                if (parts[i] == "active")
                                {
                                    int alarm = 0;
                                    // A trailing comma becomes a space. For example, "12," becomes
                                    // "12 ", which int.TryParse accepts as 12 because the default
                                    // integer style allows trailing white space.
                                    if (parts[i+1].Contains(','))
                                    {
                                        parts[i + 1] = parts[i + 1].Replace(',', ' ');
                                    }
                                    // Text that does not parse leaves alarm at 0, and that 0 is
                                    // still added to the list.
                                    int.TryParse(parts[i + 1], out alarm);
                                    alarms.Add(alarm);
                                }
                            }
                        }
                    }

                    // Logging is switched off before the connection is closed. The parsed list is
                    // decoded only after the connection is released.
                    cmd = "prints off";
                    conn.WriteLine(cmd);
                    conn.Close();
                    conn = null;

                    // AlarmsDecripter treats this list as a sequence of enum codes for the
                    // NCORE4000 families. Other families reaching this branch get its
                    // not-supported message.
                    AlarmsDecripter(S, alarms);
                }
                catch (Exception ex)
                {
                    // Any exception in the Telnet branch, from connecting through parsing, fails
                    // the check with the exception text.
                    msg = "DoCheck4ChAlarms error: " + ex.Message;
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }           
            else
            {
                /* Channel 8/16 Alarms through PBUS commands if NC8000 */
                PBusTransport pBusTransport = new PBusTransport(PBusMode.sender, 8002, "QCA");
                // The PBus client connects to port 8002 at the leased IP. The transport was
                // created with the same port and the "QCA" tag that the decoder uses below.
                pBusTransport.initializeConnection(ip, 8002);

                // One request frame carries five commands: channel status 1 to 4, then the generic
                // status. The reply is read back by position in that same order.
                PBusFrameReq stReq = new PBusFrameReq();
                PBusFrameResp stResp = new PBusFrameResp();
                PBusCmd_StatusChannel_1 a1;
                PBusCmd_StatusChannel_2 a2;
                PBusCmd_StatusChannel_3 a3;
                PBusCmd_StatusChannel_4 a4;
                PBusCmd_GenericStatus gs;

                a1 = new PBusCmd_StatusChannel_1();
                a2 = new PBusCmd_StatusChannel_2();
                a3 = new PBusCmd_StatusChannel_3();
                a4 = new PBusCmd_StatusChannel_4();
                gs = new PBusCmd_GenericStatus ();

                // Commands are added once, outside the retry loops. Every resend therefore
                // transmits the same five-command frame.
                stReq.addCmd(ref a1);
                stReq.addCmd(ref a2);
                stReq.addCmd(ref a3);
                stReq.addCmd(ref a4);
                stReq.addCmd(ref gs);

                int iTryCnt = 0;
                // Two nested limits apply: up to three sends, each followed by up to three polls.
                // That allows at most nine empty polls before failure.
                int MAXTRYCNT = 3;

                int Attempts = 0;
                int MAXAttempts = 3;
                do
                {
                    pBusTransport.sendFrame(ref stReq);
                    // A 200 ms wait after each send gives the device time to answer all five
                    // queries.
                    Thread.Sleep(200);

                    // The poll count restarts for every send, so each resend gets its own three
                    // polls.
                    iTryCnt = 0;
                    do
                    {
                        try
                        {
                            // An empty poll logs a message, waits 10 ms and polls again without
                            // resending. Only three empty polls in a row trigger a resend.
                            if (pBusTransport.processPendingData())
                            { //raise data received event    
                                List<byte> collectedUnpackedData = new List<byte>();
                                collectedUnpackedData = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                                // A reply that arrives but fails to decode returns false
                                // immediately and is not retried.
                                if (stResp.inByteStream(collectedUnpackedData, ref stResp, "QCA"))
                                {
                                    PBusCmd resCmd = new PBusCmd();
                                    // Reply slots 0 to 4 map to channel 1 to 4 and the generic
                                    // status, matching the order the commands were added.
                                    resCmd = stResp.cmds()[0];
                                    a1 = new PBusCmd_StatusChannel_1(ref resCmd);

                                    resCmd = stResp.cmds()[1];
                                    a2 = new PBusCmd_StatusChannel_2(ref resCmd);

                                    resCmd = stResp.cmds()[2];
                                    a3 = new PBusCmd_StatusChannel_3(ref resCmd);

                                    resCmd = stResp.cmds()[3];
                                    a4 = new PBusCmd_StatusChannel_4(ref resCmd);

                                    resCmd = stResp.cmds()[4];
                                    gs = new PBusCmd_GenericStatus(ref resCmd);

                                    // vac and fan are bytes from the generic status. They are
                                    // widened to int when added to the list.
                                    int ch1Alarm = 0, ch2Alarm = 0, ch3Alarm = 0, ch4Alarm = 0; 
                                    byte vac = 0, fan = 0;

                                    List<int> channelAlarms = new List<int>();

                                    a1.GetAlarms(ref ch1Alarm);
                                    a2.GetAlarms(ref ch2Alarm);
                                    a3.GetAlarms(ref ch3Alarm);
                                    a4.GetAlarms(ref ch4Alarm);
                                    gs.GetAlarms(ref vac, ref fan);
                                    
                                    // The list order is channels 1 to 4, then VAC, then fan, six
                                    // entries in all. This is the exact count and order
                                    // AlarmsDecripter requires for these families.
                                    channelAlarms.Add(ch1Alarm);
                                    channelAlarms.Add(ch2Alarm);
                                    channelAlarms.Add(ch3Alarm);
                                    channelAlarms.Add(ch4Alarm);
                                    channelAlarms.Add(vac);
                                    channelAlarms.Add(fan);

                                    AlarmsDecripter(S, channelAlarms);                                    
                                    // Leaving the poll loop with iTryCnt below three marks the
                                    // readout as done for the check after it.
                                    break; //Raise the gap between checks
                                }
                                else
                                {
                                    msg = "Read Alarms command error on unpacking setFrameresp";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            else
                            {
                                msg = "Read Alarms command catch error on receiving setFrameresp";
                                S.ActiveStep.IRISFailureDescription = msg;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                Thread.Sleep(10);
                                // The poll count only grows here, so reaching three means every
                                // poll after this send came back empty.
                                iTryCnt++;
                            }
                        }
                        catch
                        {
                            msg = "Read Alarms command catch error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        };
                    }
                    while (iTryCnt < MAXTRYCNT);

                    // A poll count below the limit can only come from the success break, so the
                    // resend loop ends.
                    if (iTryCnt != MAXTRYCNT)
                    {
                        break; // check alarm executed
                    }
                    else
                    { // retry send frame ...
                        // Each exhausted set of polls uses up one send attempt. After the third,
                        // the outer loop stops.
                        Attempts++;
                        msg = "DoCheck4ChAlarms retry send...";
                        m_ActiveSession.ActionDetail = msg;
                        DisplayMessage(msg);
                    }

                } while (Attempts < MAXAttempts);

                // After a successful break neither counter is at its limit, so this only fires
                // when every send went unanswered.
                if (iTryCnt == MAXTRYCNT || Attempts == MAXAttempts)
                {
                    msg = "Read Alarms command error: no connection for setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }

            // Both branches reach this point after decoding, so this message confirms the readout,
            // whatever alarms were reported.
            msg = "Read Alarms command sent OK.";
            m_ActiveSession.ActionDetail = msg;
            DisplayMessage(msg);
            return true;
        }

        /// <summary>
        /// Turns a raw alarm list into display messages. It returns nothing and changes no pass or
        /// fail state. Each message overwrites ActionDetail, so only the last one stays there,
        /// while DisplayMessage shows them all.
        /// </summary>
        void AlarmsDecripter(BurnInSession S, List<int> alarms)
        {
            string msg = "";
            // The layout of the list depends on the DUT family. The same list is decoded as bit
            // fields for one family pair and as enum codes for the other.
            switch (S.DUT.Family)
                {
                    case enDUTFamily.NCORE2000:
                    case enDUTFamily.NCORE2000_Cinema:
                        {
                            // Exactly six values are required, in the order channels 1 to 4, VAC,
                            // power supply. Any other count prints one error and decodes nothing.
                            if (alarms.Count == 6)
                            {
                                // Channel 1 alarm   -- ch1 
                                if (alarms[0] > 0)
                                {
                                    // Each channel value is a bit field tested from bit 0 to bit
                                    // 5. For example, 5 (binary 101) reports the input clip and
                                    // the over-temperature fault. Bits 6 and above are ignored.
                                    int ch1Alarm = alarms[0];
                                    // Bit 0 marks input clipping on channel 1.
                                    if ((ch1Alarm & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Input Channel 1 Clip";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch1Alarm >> 1) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 1 SOA thermal active";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch1Alarm >> 2) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 1 Over temperature fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch1Alarm >> 3) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 1 Vrail fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch1Alarm >> 4) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 1 alarm not specified";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch1Alarm >> 5) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 1 Generic severe fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                }

                                // Channel 2 alarm   -- ch2a ch2b
                                if (alarms[1] > 0)
                                {
                                    // Channel 2 uses the same six-bit layout as channel 1.
                                    int ch2Alarm = alarms[1];
                                    if ((ch2Alarm & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Input Channel 2 Clip";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch2Alarm >> 1) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 2 SOA thermal active";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch2Alarm >> 2) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 2 Over temperature fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch2Alarm >> 3) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 2 Vrail fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch2Alarm >> 4) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 2 alarm not specified";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch2Alarm >> 5) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 2 Generic severe fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                }

                                // Channel 3 alarm  -- ch3 
                                if (alarms[2] > 0)
                                {
                                    // Channel 3 is decoded with the same six bits.
                                    int ch3Alarm = alarms[2];
                                    if ((ch3Alarm & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Input Channel 3 Clip";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch3Alarm >> 1) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 3 SOA thermal active";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch3Alarm >> 2) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 3 Over temperature fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch3Alarm >> 3) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 3 Vrail fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch3Alarm >> 4) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 3 alarm not specified";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch3Alarm >> 5) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 3 Generic severe fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                }

                                // Channel 4 alarm   -- ch4a ch4b
                                if (alarms[3] > 0)
                                {
                                    // Channel 4 is decoded with the same six bits.
                                    int ch4Alarm = alarms[3];
                                    if ((ch4Alarm & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Input Channel 4 Clip";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch4Alarm >> 1) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 4 SOA thermal active";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch4Alarm >> 2) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 4 Over temperature fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch4Alarm >> 3) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 4 Vrail fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch4Alarm >> 4) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 4 alarm not specified";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((ch4Alarm >> 5) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Channel 4 Generic severe fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                }

                                // VAC status                            
                                if (alarms[4] > 0)
                                {
                                    // The VAC value is a code, not a bit field. Only 1 to 4
                                    // produce a message, and any other positive value passes
                                    // silently.
                                    switch (alarms[4])
                                    {
                                        case 1:
                                            msg = "!!! ALARM !!! : VAC Mains warning";
                                            m_ActiveSession.ActionDetail = msg;
                                            DisplayMessage(msg);
                                            break;
                                        case 2:
                                            msg = "!!! ALARM !!! : VAC Mains Over Voltage";
                                            m_ActiveSession.ActionDetail = msg;
                                            DisplayMessage(msg);
                                            break;
                                        case 3:
                                            msg = "!!! ALARM !!! : VAC Mains Under Voltage";
                                            m_ActiveSession.ActionDetail = msg;
                                            DisplayMessage(msg);
                                            break;
                                        case 4:
                                            msg = "!!! ALARM !!! : VAC Mains Fuse Blown";
                                            m_ActiveSession.ActionDetail = msg;
                                            DisplayMessage(msg);
                                            break;
                                    }

                                }

                                // Power supply alarms                            
                                if (alarms[5] > 0)
                                {
                                    // Only bits 3, 5, 6 and 8 of the power-supply value are
                                    // checked. For example, 72 (64 + 8) reports both the Vaux
                                    // fault and the fan fault.
                                    int pwrSupAlarm = alarms[5];
                                    if (((pwrSupAlarm >> 3) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Vaux Voltage Fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((pwrSupAlarm >> 5) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Power supply over-temperature Fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((pwrSupAlarm >> 6) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Fan Fault";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                    if (((pwrSupAlarm >> 8) & 1) == 1)
                                    {
                                        msg = "!!! ALARM !!! : Power supply thermal limiter engaged Warning";
                                        m_ActiveSession.ActionDetail = msg;
                                        DisplayMessage(msg);
                                    }
                                }
                            }
                            else
                            {
                                // Returning here skips all decoding when the count is wrong, so a
                                // partial list is never misread by position.
                                msg = "Error on readings alarms!";
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return;
                            }
                            break;
                        }
                    case enDUTFamily.NCORE4000:
                    case enDUTFamily.NCORE4000_Cinema:
                        {
                            // Every entry is cast to alarms4ChDSP and printed by name.
                            // Enum.ToString prints a value with no named member as its number, for
                            // example "!!! ALARM !!! : 99".
                            if (alarms.Count > 0) 
                            {
                                alarms4ChDSP a;
                                foreach (int alarm in alarms)
                                {
                                    msg = "!!! ALARM !!! : ";
                                    // Duplicate entries each produce their own message. The list
                                    // is not de-duplicated.
                                    a = (alarms4ChDSP)alarm;
                                    msg += a.ToString();
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                }
                            }
                            else
                            {
                                // An empty list only means no "active" tokens were parsed. This
                                // message reports that and returns.
                                msg = "Alarms not found";
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return;
                            }
                            break;
                        }
                    default: {
                            // Any other family gets a single not-supported message and no
                            // decoding.
                            msg = "Alarms check on " + S.DUT.Family.ToString() + " not supported";
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                            }
                    }

        }

        /// <summary>
        /// Asks a lease service on the local machine over UDP for the first lease of the given
        /// type. Returns its reply text, or "" when the connection fails, the reply is empty or the
        /// reply contains "NO address".
        /// </summary>
        private string DoGetFirstDHCPLease(BurnInSession S, string LeaseType)
        {
            UDPClient client = new UDPClient();
            // A failed open returns "" at once. The polling loop in DoCheck4ChAlarms then retries
            // until its timeout.
            if (!client.OpenConnection("127.0.0.1", "8765"))
                return "";

            string lease = "";
            if (client != null)
            {
                // The request is the fixed word GetFirstLease followed by a space and the lease
                // type, such as "GetFirstLease Garsalin".
                client.SendMessage("GetFirstLease " + LeaseType);
                // A 100 ms pause before reading gives the service time to reply, and a single
                // receive is used.
                Thread.Sleep(100);
                lease = client.ReceiveMessage();
                if (lease == "")
                {
                    return lease;
                }

                // A reply reporting no address is turned into "". Callers then see one empty
                // result for every kind of lookup failure.
                if (lease.Contains("NO address"))
                {
                    return "";
                }
            }
            return lease;
        }

        /// <summary>
        /// Returns true for any recipient list and sender, including null values.
        /// </summary>
        public bool CheckCableLifeFunction(List<string> recipient, string sender)
        {
            bool cableCheck = true;

            return cableCheck;
        }

        /// <summary>
        /// Plain holder for station identity, cable-kit data and mail notification settings, with
        /// strings defaulting to "".
        /// </summary>
        public class StationInfo
        {
            public string systemName = "";
            public string systemType = "";
            public string systemSite = "";

            //kit change cable info
            public string changeCableData = "";
            /// <summary>
            /// Defaults to 0 and is an int rather than a bool.
            /// </summary>
            public int checkCableLife = 0;
            public string kitCableFile = "";

            //email notification
            public string sender = "";
            /// <summary>
            /// Unlike the string fields, this has no initializer, so it is null until a list is
            /// assigned.
            /// </summary>
            public List<string> RecipientList;
        }


        /// <summary>
        /// Static, so one boot state is shared by every BurnInManager instance. It starts at OFF.
        /// </summary>
        static private BOOT_STATUS m_bootStatus = BOOT_STATUS.OFF;
        /// <summary>
        /// Static flag shared across instances that starts true.
        /// </summary>
        static private bool m_afterbootSwReady = true;

        /// <summary>
        /// Shared static list of lists, empty at start and visible to all instances and external
        /// callers.
        /// </summary>
        static public List<List<string>> m_FailsCode = new List<List<string>>();
        /// <summary>
        /// The boot and shutdown states carried by the BootStatusChanged callback.
        /// </summary>
        public enum BOOT_STATUS
        {
            OFF,
            BOOT_REQUESTED,
            REBOOT_REQUESTED,
            BOOT_STARTED,
            BOOT_COMPLETED,
            BOOT_FAILED,
            SHUTDOWN_STARTED,
            SHUTDOWN_COMPLETED
        }

        /// <summary>
        /// Static lock objects, so a lock taken on one of them excludes every thread in every
        /// instance, not just one manager.
        /// </summary>
        private static object httpCompletedObj = new object();
        private static object LockstartInfoMessageListener = new object();
        private static object LockDanteProgMessageListener = new object();
        private static object LockModelNameMessageListener = new object();


    }
}
