/*
 * Runs Mezzo device steps of a burn-in session over a PBus TCP link: DoMezzo_InputMatrix parses a
 * command string of dB gains, finds the DUT's IP through the communication manager or DHCP, opens
 * a PBusTransport and writes each input-to-output matrix cell as a linear gain factor. The Mezzo_*
 * helpers take an open transport plus reusable request and response frames, clear them, queue one
 * command, and most of them poll for a reply until it decodes, StopRequested is set or their retry
 * count runs out. An empty value argument means read it from the device; a non-empty one means
 * write it, and a write fails when the reply's first command size differs from the request's.
 * Failures in the Mezzo methods go to IRISFailureDescription, ActionDetail and the display.
 * DoGetBoxedSerialsInstruments collects instrument records from the newest PASS reports of a boxed
 * unit's subparts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using System.Net;

using System.Globalization;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.PBus;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Returns false on the first problem: a short command string, no DUT IP, a channel count
        /// outside 1..8 inputs, an unparsable gain, or a failed cell write. A DUT whose family is
        /// not MEZZO skips all device work and still returns true with the "sent OK" message.
        /// </summary>
        public bool DoMezzo_InputMatrix(BurnInSession S)
        {
            bool rc = true;
            string msg = "";

            // Splits on both '|' and ',' only to count terms; the gains themselves are taken later
            // from a split on ',' alone.
            string[] SplitString = S.ActiveStep.CommandString.Trim().Split('|', ',');
            int NumAttendedTerms = (SplitString.Length);

            // Any string with fewer than 66 terms is rejected before any network work is done.
            if (NumAttendedTerms < 66)
            {
                msg = "Mezzo Input Matrix " + "error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            if (S.DUT.Family == enDUTFamily.MEZZO)
            {
                string DUTip = "";

                DUTip = "";
                // The manager is asked only when it exists and knows at least one remote entity;
                // otherwise DUTip stays empty and DHCP is used.
                if ((m_AmpPTECommunicationManager != null) && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    // With CheckExactSerial the IP must belong to the entity registered under the
                    // DUT's serial number; without it the first known entity is taken, whatever
                    // its serial.
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                            DUTip = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        else
                            DUTip = "";
                    }
                    else
                        DUTip = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }
                // The DHCP lookup runs only when the manager gave no address, and its failure ends
                // the step.
                if ((DUTip == "") && (!GetDUTIPfromDHCP(S, out DUTip, true, 60000)))
                {
                    msg = "Mezzo Input Matrix error: Garsalin DUT not found on DHCP!";
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    return false;
                }
                msg = "Connecting to DUT on IP: " + DUTip;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);

               
                // The same "MZO" tag is passed to inByteStream in every helper when decoding
                // replies on this transport.
                PBusTransport PbusTransport = new PBusTransport(PBusMode.TCP4, 8002, "MZO");
                PbusTransport.initializeConnection(DUTip, 8002);

                // One request/response pair is reused for every matrix cell; each helper call
                // clears and refills it.
                PBusFrameReq stReq2 = new PBusFrameReq();
                PBusFrameResp stResp2 = new PBusFrameResp();

                string[] gains;
                //get gain values if any
                gains = S.ActiveStep.CommandString.Split(',');

                int NumIn = S.DUT.NumAnalogIn;
                float ToBewritten;
                // Inputs must be 1..8 because the gain index uses a fixed stride of 8 per output;
                // at least one output is also required.
                if ((NumIn > 0) && (NumIn <= 8) && (S.DUT.NumOutputs2Matrix > 0))
                {
                    for (uint i = 0; i < NumIn; i++)
                    {
                        for (uint j = 0; j < S.DUT.NumOutputs2Matrix; j++)
                        {
                            // This value is overwritten by TryParse (set to 0 on failure), so it
                            // is not used as a default gain.
                            ToBewritten = -60.1f;
                            // The gain for input i and output j sits at field 1 + i + 8*j; for
                            // example IN3-OUT2 (i=2, j=1) reads field 1 + 2 + 8 = 11. An index
                            // past the end of gains would throw, which is not caught here.
                            if (float.TryParse(gains[1 + i + (j * 8)], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out ToBewritten))
                            {
                                // Anything below -60 dB is sent as 0 (a full cut); exactly -60 dB
                                // still goes through the conversion and becomes 0.001.
                                if (ToBewritten < -60.0f)
                                    ToBewritten = 0.0f;
                                else
                                {
                                    // Converts dB to a linear amplitude factor, 10^(dB/20): -6 dB
                                    // gives about 0.501, 0 dB gives 1.0, +6 dB about 1.995.
                                    ToBewritten = (float)Math.Pow(10.0, ToBewritten / 20.0);
                                }
                                // rc accumulates with &=, but the check right after returns on the
                                // first failure, so rc is only ever false at that return.
                                rc &= this.Mezzo_InputMatrix(S, ref msg, PbusTransport, ref stReq2, ref stResp2, i, j, ref ToBewritten);

                                if (!rc)
                                {
                                    // Channel numbers in messages are 1-based, so cell i=0, j=0 is
                                    // reported as IN1-OUT1.
                                    msg = "Mezzo Input Matrix FAIL, IN" + (i + 1).ToString() + "-OUT" + (j + 1).ToString() + "";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            else
                            {
                                // TryParse uses the invariant culture with NumberStyles.Any, so
                                // "-6.5" parses on any machine locale, while "-6,5" would already
                                // have been split apart by the comma split.
                                msg = "Input Matrix error: command not processed because of output channel gain value IN" + (i + 1).ToString() + "-OUT" + (j + 1).ToString() + "";
                                S.ActiveStep.IRISFailureDescription = msg;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    msg = "Input Matrix error: number of amplifier channels exceed maximum available - 8CH";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }

            msg = "Mezzo Input Matrix command sent OK.";
            m_ActiveSession.ActionDetail = msg;
            DisplayMessage(msg);

            return true;
        }
        #region Boxing functions
        
        /// <summary>
        /// Only a DUT of type Boxed is handled; for each boxing part number the newest PASS reports
        /// matching part and serial are loaded, their instrument records are de-duplicated by Name,
        /// and the results are appended to the session's InstrumentsInfo. BoxingSerialNumbers is
        /// indexed with the same i as BoxingPartNumbers, so it must hold at least as many entries.
        /// With no boxing parts the method adds nothing and returns true.
        /// </summary>
        private bool DoGetBoxedSerialsInstruments(BurnInSession S)
        {
            string msg = "";
            bool rc = true;
            if (S.DUT.DUTType == enDUTType.Boxed)
            {
                // Only the null check is on SubpartSerials; the loop itself is driven by
                // BoxingPartNumbers.
                if (S.DUT.SubpartSerials != null) //Getting the report for boxing parts of a boxed amp
                {
                    for (int i = 0; i < S.DUT.BoxingPartNumbers.Count; i++)
                    {
                        // The de-duplication list is fresh for each part, so an instrument named
                        // in two different parts is added to the session twice.
                        List<InstrumentInfo> instrInfoTmp = new List<InstrumentInfo>();
                        string sDirectory = DUTSessionLogPath;
                        // Wildcard pattern for GetNewestFiles, e.g. part P1 and serial S9 give
                        // "PASS*P1*S9*".
                        string PassReportFilter = "PASS*" + S.DUT.BoxingPartNumbers[i] + "*" + S.DUT.BoxingSerialNumbers[i] + "*";
                        FileInfo[] TestReportsGeneral = GetNewestFiles(sDirectory, PassReportFilter);
                        // The session log directory is searched first; the shared report folder is
                        // tried only when nothing matched there and the folder exists.
                        if ((TestReportsGeneral == null) || (TestReportsGeneral.Length == 0))
                        {
                            if (Directory.Exists("\\\\reports.example\\Report\\PTE\\"))
                            {
                                TestReportsGeneral = GetNewestFiles("\\\\reports.example\\Report\\PTE\\", PassReportFilter);
                            }
                        }

                        if ((TestReportsGeneral != null) && (TestReportsGeneral.Length > 0))
                        {
                            BurnInSession BIStmp = new BurnInSession();
                            foreach (FileInfo item in TestReportsGeneral)
                            {
                                // A report that fails to load stops the whole method with false,
                                // even when other reports of the same part have already loaded.
                                BIStmp = BurnInSession.LoadXML(item.FullName);
                                if (BIStmp == null)
                                {
                                    msg = "GetBoxedSerialsInstruments: error while loading XML file: " + item.FullName;
                                    DisplayMessage(msg);
                                    m_ActiveSession.ActionDetail = msg;
                                    UpdateDisplay();
                                    Application.DoEvents();
                                    return false;
                                }
                                try
                                {
                                    // The first record for each Name wins; later records with the
                                    // same Name, from this or later report files, are skipped.
                                    foreach (var element in BIStmp.SystemInfo.InstrumentsInfo)
                                    {
                                        if (instrInfoTmp.Find(item => item.Name == element.Name) == null)
                                        {
                                            instrInfoTmp.Add(element);
                                        }
                                    }
                                    // InstrumentInfo is read only when InstrumentsInfo is empty,
                                    // so a report carrying both lists contributes only
                                    // InstrumentsInfo.
                                    if ((BIStmp.SystemInfo.InstrumentsInfo.Count == 0) && (BIStmp.SystemInfo.InstrumentInfo.Count > 0))
                                    {
                                        foreach (var element in BIStmp.SystemInfo.InstrumentInfo)
                                        {
                                            if (instrInfoTmp.Find(item => item.Name == element.Name) == null)
                                            {
                                                instrInfoTmp.Add(element);
                                            }
                                        }
                                    }

                                }
                                catch
                                {
                                    //Do nothing.
                                }
                            }
                        }
                        else
                        {
                            // A part with no matching report in either place stops the method;
                            // records gathered for earlier parts are already added to the session.
                            msg = "GetBoxedSerialsInstruments: subpart serials PASS report not found: " + PassReportFilter;
                            DisplayMessage(msg);
                            m_ActiveSession.ActionDetail = msg;
                            UpdateDisplay();
                            Application.DoEvents();
                            return false;
                        }
                        // Records are appended, not replacing what the session already holds.
                        S.SystemInfo.InstrumentsInfo.AddRange(instrInfoTmp);
                    }
                }
                else
                {
                    msg = "GetBoxedSerialsInstruments: subpart serials not defined";
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    Application.DoEvents();
                    rc = false;
                }
            }
            else
            {
                msg = "GetBoxedSerialsInstruments not allowed becaouse boxing is not enabled";
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                Application.DoEvents();
                rc = false;
            }
            return rc;
        }
        
        #endregion

        #region Network settings Mezzo

        /// <summary>
        /// Takes the first 12 characters as six two-character pairs and joins them with colons,
        /// e.g. "001122AABBCC" becomes "00:11:22:AA:BB:CC". Input shorter than 12 characters makes
        /// Substring throw ArgumentOutOfRangeException; characters after the twelfth are ignored.
        /// </summary>
        private string FormattedMacAddress(string MAC)
        {

            string[] mac = new string[6];
            int MACsplit = 0;

            for (int i = 0; i <= 5; i++)
            {
                MACsplit = 2 * i;
                mac[i] = MAC.Substring(MACsplit, 2);
            }
            return (mac[0] + ":" + mac[1] + ":" + mac[2] + ":" + mac[3] + ":" + mac[4] + ":" + mac[5]);
        }
        /// <summary>
        /// Resolves the local host name through DNS and returns every IPv4 address as a string;
        /// IPv6 addresses are filtered out. The list is empty when the host has no IPv4 address.
        /// </summary>
        public List<string> GetPcIp()
        {
            var ipAddr = Dns.GetHostAddresses(Dns.GetHostName()).Where(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToList();

            List<string> localIp = new List<string>();
            foreach (IPAddress item in ipAddr)
            {
                localIp.Add(item.ToString());
            }
            return localIp;
        }
        /// <summary>
        /// Non-empty networkStatus writes the address mode; empty reads it back and returns
        /// "Static" or "Dynamic" through networkStatus. Makes up to 10 attempts 10 ms apart; an
        /// attempt is counted only when no data is pending, while a reply that fails to decode ends
        /// the method at once.
        /// </summary>
        bool Mezzo_NetworkStatus(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string networkStatus)
        {
            int i;
            int maxTry;

            PBusMezzoCmd_AddressMode command_AddressMode;

            bool _SetStatus = true;

            if (networkStatus != "")
            {
                // A value like "SetDynamic" becomes "Dynamic" and sends mode 0; every other text,
                // e.g. "SetStatic", sends mode 1.
                networkStatus = networkStatus.Replace("Set", "");
                if (networkStatus == "Dynamic")
                {
                    command_AddressMode = new PBusMezzoCmd_AddressMode(new byte[1] { 0 });
                }
                else
                {
                    command_AddressMode = new PBusMezzoCmd_AddressMode(new byte[1] { 1 });
                }
            }
            else
            {
                // A command with no data is the read form; the flag routes the reply to decoding
                // instead of the size check.
                command_AddressMode = new PBusMezzoCmd_AddressMode();
                networkStatus = "not read";
                _SetStatus = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref command_AddressMode);
            stResp.clearCmd();

            i = 0;
            maxTry = 10;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(10);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        // Takes the transport's collected unpacked bytes as the raw reply for
                        // decoding.
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        // Cleared again so the decoded reply does not mix with anything left from
                        // earlier frames.
                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            if (!_SetStatus)
                            {
                                PBusCmd cmd = new PBusCmd();
                                cmd = stResp.cmds()[0];
                                command_AddressMode = new PBusMezzoCmd_AddressMode(ref cmd);
                                MezzoNetSettings NetSetting;
                                NetSetting = new MezzoNetSettings();
                                command_AddressMode.GetData(ref NetSetting);
                                // The device reports "1" for static addressing; any other value is
                                // shown as Dynamic.
                                networkStatus = NetSetting.AddressMode == "1" ? "Static" : "Dynamic";
                                msg = "Mezzo Network Status: " + networkStatus;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);

                                msg = "Mezzo Network Settings Get: " + networkStatus;
                            }
                            else
                            {
                                msg = "Mezzo Network Settings Set: " + networkStatus;
                                // For a write the reply is accepted only when its first command
                                // has the same size as the request's; any other size is treated as
                                // a NAK.
                                if (stReq.cmds()[0].size() != stResp.cmds()[0].size())
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }

                            break;
                        }
                        else
                        {
                            msg = "Mezzo Network Status command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    // Only reached when no data was pending, so the counter measures silent
                    // attempts.
                    i++;
                }
                catch
                {
                    msg = "Mezzo Network Status command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            // A stop request seen here fails the call even after a reply was decoded, and i equal
            // to maxTry means all attempts got no data.
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Network Status command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a single unlock command and accepts the reply when its first command has the same
        /// size as the request's. Up to 5 silent attempts 200 ms apart.
        /// </summary>
        bool Mezzo_Unlock(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string model)
        {
            int i;
            int maxTry;

            PBusMezzoCmd_Unlock command_Unlock;
            command_Unlock = new PBusMezzoCmd_Unlock();
            // The caller's model string is overwritten with "not read" before the command is sent.
            model = "not read";

            stReq.clearCmd();
            stReq.addCmd(ref command_Unlock);
            stResp.clearCmd();

            i = 0;
            maxTry = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            msg = "Mezzo Unlock";

                            // The same size comparison as for writes: a reply of a different size
                            // counts as a NAK.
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
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Unlock command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    i++;
                }
                catch
                {
                    msg = "Mezzo Unlock command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Unlock command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Non-empty macAddressString must be 12 hex digits with no separators and is written to
        /// the device; empty reads the MAC back into macAddressString. Up to 5 silent attempts 200
        /// ms apart.
        /// </summary>
        bool Mezzo_MACAddress(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string macAddressString)
        {

            int i;
            int maxTry;

            PBusMezzoCmd_MacAddr command_MacAddress;

            bool _SetStatus = true;
            byte[] macAddr = new byte[6];

            if (macAddressString != "")
            {
                // Parsing runs outside the try block, so a string shorter than 12 characters or
                // with non-hex digits throws straight to the caller instead of returning false.
                string m1 = macAddressString.Substring(0, 2);
                string m2 = macAddressString.Substring(2, 2);
                string m3 = macAddressString.Substring(4, 2);
                string m4 = macAddressString.Substring(6, 2);
                string m5 = macAddressString.Substring(8, 2);
                string m6 = macAddressString.Substring(10, 2);

                // Each pair is read as base 16, e.g. "001122AABBCC" gives bytes 0x00, 0x11, 0x22,
                // 0xAA, 0xBB, 0xCC.
                macAddr[0] = System.Convert.ToByte(m1, 16);
                macAddr[1] = System.Convert.ToByte(m2, 16);
                macAddr[2] = System.Convert.ToByte(m3, 16);
                macAddr[3] = System.Convert.ToByte(m4, 16);
                macAddr[4] = System.Convert.ToByte(m5, 16);
                macAddr[5] = System.Convert.ToByte(m6, 16);

                command_MacAddress = new PBusMezzoCmd_MacAddr(macAddr);
            }
            else
            {
                command_MacAddress = new PBusMezzoCmd_MacAddr();
                macAddressString = "not read";
                _SetStatus = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref command_MacAddress);
            stResp.clearCmd();

            i = 0;
            maxTry = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            if (!_SetStatus)
                            {
                                PBusCmd cmd = new PBusCmd();
                                cmd = stResp.cmds()[0];
                                command_MacAddress = new PBusMezzoCmd_MacAddr(ref cmd);
                                // Decodes the MAC text from the reply command into
                                // macAddressString.
                                command_MacAddress.GetMac(ref macAddressString);
                                msg = "Mezzo MACAddress Get: " + macAddressString;
                            }
                            else
                            {
                                msg = "Mezzo MACAddress Set: " + macAddressString;
                                if (stReq.cmds()[0].size() != stResp.cmds()[0].size())
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            // Runs for both read and write, so the caller gets colonless
                            // upper-case hex, e.g. "00:1a:2b:3c:4d:5e" becomes "001A2B3C4D5E",
                            // matching the input format of a later write.
                            macAddressString = macAddressString.Replace(":", "").ToUpper();
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo MACAddress command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    i++;
                }
                catch
                {
                    msg = "Mezzo MACAddress command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo MACAddress command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads only; mode is "not read" unless a reply decodes. With 255 attempts 200 ms apart it
        /// can wait through about 51 seconds of sleeps for a silent device, and a stop request ends
        /// the wait earlier.
        /// </summary>
        bool Mezzo_AddressMode(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, out string mode)
        {
            int i;
            int maxTry;
            mode = "not read";

            PBusMezzoCmd_AddressMode command_AddressMode;

            command_AddressMode = new PBusMezzoCmd_AddressMode();

            stReq.clearCmd();
            stReq.addCmd(ref command_AddressMode);
            stResp.clearCmd();

            i = 0;
            maxTry = 255;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            PBusCmd cmd = new PBusCmd();
                            cmd = stResp.cmds()[0];
                            command_AddressMode = new PBusMezzoCmd_AddressMode(ref cmd);
                            MezzoNetSettings NetSetting;
                            NetSetting = new MezzoNetSettings();
                            command_AddressMode.GetData(ref NetSetting);
                            // As in Mezzo_NetworkStatus, "1" means Static and anything else
                            // Dynamic.
                            mode = NetSetting.AddressMode == "1" ? "Static" : "Dynamic";
                            msg = "Mezzo Network Status: " + mode;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Network Status command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    i++;
                }
                catch
                {
                    msg = "Mezzo Network Status command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Network Status command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends the reboot command once and reads no reply. mode is only set to "not read".
        /// </summary>
        bool Mezzo_Reboot(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string mode)
        {
            int i;
            int maxTry;
            mode = "not read";

            PBusMezzoCmd_Reboot command_Reboot;

            command_Reboot = new PBusMezzoCmd_Reboot();

            stReq.clearCmd();
            stReq.addCmd(ref command_Reboot);
            stResp.clearCmd();

            i = 0;
            maxTry = 10;
            try
            {
                pBusTransport.sendFrame(ref stReq, false);
                // The frame is not followed by processPendingData, so any reply stays unread in
                // the transport.
                Thread.Sleep(1);
            }
            catch
            {
                msg = "Mezzo Reboot command catch error on unpacking setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            // i is never incremented here, so after a successful send only a stop request makes
            // this return false.
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Reboot command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Non-empty serial is written to the device; empty reads it back into serial. Up to 5
        /// silent attempts 200 ms apart; a decode error or exception returns false at once.
        /// </summary>
        bool Mezzo_Serial(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string serial)
        {
            int i;
            int maxTry;

            PBusMezzoCmd_Serial command_Serial;

            bool _SetStatus = true;
            if (serial != "")
            {
                command_Serial = new PBusMezzoCmd_Serial(serial);
            }
            else
            {
                command_Serial = new PBusMezzoCmd_Serial();
                serial = "not read";
                _SetStatus = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref command_Serial);
            stResp.clearCmd();

            i = 0;
            maxTry = 5;

            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            if (!_SetStatus)
                            {
                                PBusCmd cmd = new PBusCmd();
                                cmd = stResp.cmds()[0];
                                command_Serial = new PBusMezzoCmd_Serial(ref cmd);
                                // Decodes the serial text from the reply command into serial,
                                // replacing "not read".
                                command_Serial.GetData(ref serial);
                                msg = "Mezzo Serial Get: " + serial;
                            }
                            else
                            {
                                msg = "Mezzo Serial Set: " + serial;
                                // A write is accepted only when the reply's first command is the
                                // same size as the request's.
                                if (stReq.cmds()[0].size() != stResp.cmds()[0].size())
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Serial command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    i++;
                }
                catch
                {
                    msg = "Mezzo Serial command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Serial command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Non-empty model is written to the device; empty reads it back into model. Same retry
        /// pattern as Mezzo_Serial: up to 5 silent attempts 200 ms apart.
        /// </summary>
        bool Mezzo_Model(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string model)
        {
            int i;
            int maxTry;

            PBusMezzoCmd_Model command_Model;

            bool _SetStatus = true;
            if (model != "")
            {
                command_Model = new PBusMezzoCmd_Model(model);
            }
            else
            {
                command_Model = new PBusMezzoCmd_Model();
                model = "not read";
                _SetStatus = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref command_Model);
            stResp.clearCmd();

            i = 0;
            maxTry = 5;

            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);
                    if (pBusTransport.processPendingData())
                    {
                        List<Byte> TMP = new List<byte>();
                        TMP = pBusTransport.m_pbusencapsulation.collectedUnpackedData;

                        stResp.clearCmd();

                        if (stResp.inByteStream(TMP, ref stResp, "MZO"))
                        {
                            if (!_SetStatus)
                            {
                                PBusCmd cmd = new PBusCmd();
                                cmd = stResp.cmds()[0];
                                command_Model = new PBusMezzoCmd_Model(ref cmd);
                                // Decodes the model text from the reply command into model,
                                // replacing "not read".
                                command_Model.GetData(ref model);
                                msg = "Mezzo Model Get: " + model;
                            }
                            else
                            {
                                msg = "Mezzo Model Set: " + model;
                                // A write is accepted only when the reply's first command is the
                                // same size as the request's; otherwise the reply counts as a NAK.
                                if (stReq.cmds()[0].size() != stResp.cmds()[0].size())
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Model command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }

                    }
                    i++;
                }
                catch
                {
                    msg = "Mezzo Model command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            }
            while ((!StopRequested) && (i < maxTry));
            // Fails when a stop was requested, even after a decoded reply, or when all 5 attempts
            // found no pending data.
            if (StopRequested || (i == maxTry))
            {
                msg = "Mezzo Model command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }
        #endregion Network settings Mezzo
    }

}
