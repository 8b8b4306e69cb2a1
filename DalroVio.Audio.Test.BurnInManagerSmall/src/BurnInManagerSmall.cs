/*
 * Runs two network steps of a burn-in session against a DUT, a Telnet fan test and a PBus firmware
 * update, and reports progress through m_ActiveSession.ActionDetail, DisplayMessage and
 * UpdateDisplay. Both steps find the device address the same way: first from the PTE communication
 * manager's entities, then from a fixed static address checked by ping, then from a DHCP lookup.
 * The fan test sends one shell command and polls for its confirmation line. The firmware update
 * sends PBus frames in a fixed order: version query, erase, block transfer, then a final update
 * command. Every false return first writes a reason into the step's IRISFailureDescription. The
 * remaining helpers gather asynchronous HTTP and child-process output into shared lists under
 * locks, and format MAC strings.
 */
#define FIXREC
#define DEBUG
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Schema;
using System.IO;
using System.Linq;

using System.Xml.Serialization;
using System.Net;
using System.Net.NetworkInformation;

using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.BurnInManagerSmall;
using Microsoft.Win32;


namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Turns the DUT fan test on or off over Telnet and returns true only when the device
        /// echoes the matching start or stop line within about ten seconds. With isFinalReset the
        /// command string is ignored and the fan is always switched off using DHCP addressing, so
        /// this can run as a cleanup step.
        /// </summary>
        public bool DoMEZZO_FanTest(BurnInSession S, bool isFinalReset = false)
        {
            // Splitting on both '|' and ',' lets either separator be used. Index 1 carries the
            // addressing mode and index 2 the fan switch, so "FAN|Static|TEST_ON" turns the fan on
            // with static addressing.
            string[]
                Lo = S.ActiveStep.CommandString.Split(new char[] { '|', ',' });

            string
                s = "";

            // Used both in progress messages and to build the shell prompt the device must show.
            // "SOA" lowercased plus "$" gives "soa$".
            string modText = "SOA";
            bool fanSet = false;
            // Defaults to "Static", but a failed ping later in the method can switch it to
            // "Dynamic".
            string DHCPStatus = "Static";

            if (!isFinalReset)
            {

                // Fewer than three fields would make Lo[2] throw, so the step fails early with a
                // readable reason instead.
                if (Lo.Length < 3)
                {
                    s = "Fan Test command string uncompleted";
                    S.ActiveStep.IRISFailureDescription = s;
                    DisplayMessage(s);
                    m_ActiveSession.ActionDetail = s;
                    UpdateDisplay();

                    return false;
                }

                // Only the exact, case-sensitive text "TEST_ON" turns the fan on. Any other value,
                // including "test_on", sends the off command.
                if (Lo[2] == "TEST_ON")
                {
                    fanSet = true;
                }
                else 
                {
                    fanSet = false;
                }

                // Taken as written, so only the exact text "Static" selects the fixed address
                // below. Any other value goes through the DHCP lookup.
                DHCPStatus = Lo[1];
            }
            else {

                // A final reset always ends with the fan off and forces a DHCP lookup, which also
                // gets a shorter timeout below.
                fanSet = false;
                DHCPStatus = "Dynamic";
            }

            s = "Fan Test: looking for device...";
            DisplayMessage(s);
            m_ActiveSession.ActionDetail = s;
            UpdateDisplay();
            // Connect
            try
            {
                // An empty string means no address has been found yet. The fallback chain below
                // tests for exactly that.
                string ipaddress = "";

                // The manager is used only when it exists and already lists at least one remote
                // entity. Otherwise the method goes straight to the static/DHCP fallback.
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    // With CheckExactSerial the address must belong to the entity matching this
                    // DUT's serial number, and no match leaves the address empty. Without it,
                    // whichever entity GetFirst returns is used.
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                        {
                            ipaddress = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                        }
                        else
                        {
                            ipaddress = "";
                        }
                    }
                    else
                    {

                        // Any entity is accepted here, so on a bench with several devices this may
                        // not be the DUT under test.
                        ipaddress = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                    }

                }

                if (ipaddress == "")
                {
                    // The static address is tried first and checked with one ping. An unanswered
                    // ping switches to DHCP for the rest of this call.
                    if (DHCPStatus == "Static")
                    {
                        ipaddress = "192.168.10.109";//static address for Telnet connection to Mezzo

                        // The byte array gives the same fixed address as the string above, so the
                        // ping and the Telnet connection target one host.
                        if (!DoPingStatic(new System.Net.IPAddress(new byte[] { 192, 168, 10, 109 })))
                        {
                            //Fallback in DHCP if ping fails
                            DHCPStatus = "Dynamic";
                            // This message is also written to the failure description even though
                            // the step continues, so a later success can leave it in place.
                            s = "Fan Test: force DHCP use because ping on 192.168.10.109 is not responding!";
                            S.ActiveStep.IRISFailureDescription = s;
                            DisplayMessage(s);
                            m_ActiveSession.ActionDetail = s;
                            UpdateDisplay();
                        }


                    }

                    // This is checked again because the ping above may have changed DHCPStatus.
                    // Only a still-static status keeps the fixed address.
                    if (DHCPStatus == "Static")
                    {
                        ipaddress = "192.168.10.109";

                    }
                    else if (!(GetDUTIPfromDHCP(S, out ipaddress, true, isFinalReset ? SSH_REPLY_TIMEOUT : 60000)))
                    {
                        s = "Fan Test error: device not found on DHCP";
                        S.ActiveStep.IRISFailureDescription = s;
                        DisplayMessage(s);
                        m_ActiveSession.ActionDetail = s;
                        UpdateDisplay();

                        return false;
                    }
                }

                // The Telnet port is fixed and does not depend on how the address was found.
                int serverPort = 14160;
                // Construction is inside the try, so a refused connection ends up in the catch
                // below and fails the step with the exception message.
                TelnetConnection ServerLink = new TelnetConnection(ipaddress, serverPort);

                s = "Fan Test " + modText + ": establish Telnet connection @ :" + ipaddress.ToString();
                m_ActiveSession.ActionDetail = s;
                DisplayMessage(s);


                // Two blank lines with short pauses prompt the shell to print its prompt. Two
                // reads then gather whatever arrived, so a prompt split across reads is still
                // found.
                ServerLink.WriteLine("");
                Thread.Sleep(100);
                ServerLink.WriteLine("");
                Thread.Sleep(500);
                string response = ServerLink.Read();
                response += ServerLink.Read();
                s = response;
                DisplayMessage(s);
                m_ActiveSession.ActionDetail = s;
                UpdateDisplay();

                // The reply must contain the "soa$" prompt. A different device or a login banner
                // without it fails the step before any fan command is sent.
                if (response.Contains(modText.ToLower() + "$"))
                {
                    s = "Fan Test " + modText + ": target connected";
                    m_ActiveSession.ActionDetail = s;
                    DisplayMessage(s);
                }
                else
                {
                    s = "Fan Test " + modText + " error: correct target not found!";
                    S.ActiveStep.IRISFailureDescription = s;
                    DisplayMessage(s);
                    m_ActiveSession.ActionDetail = s;
                    UpdateDisplay();

                    return false;
                }

                if (fanSet)
                {
                    //set command
                    ServerLink.WriteLine("fan_test on");
                }
                else
                {
                    //reset command
                    ServerLink.WriteLine("fan_test off");
                }

                // The pause and DoEvents give the device time to start replying and keep the UI
                // responsive before polling begins.
                Thread.Sleep(500);
                Application.DoEvents();

                bool cmdresult = false;

                // Deadline ten seconds from now. The loop also ends early on the expected reply or
                // on a stop request.
                DateTime init = DateTime.Now.AddSeconds(10);

                // A stop request exits with cmdresult still false, so stopping reports the command
                // as not completed.
                while (DateTime.Now < init && cmdresult == false && !StopRequested)
                {
                    // Each read replaces the previous response, so the marker line must appear
                    // within a single read to be recognised.
                    response = ServerLink.Read();

                    if (fanSet == true)
                    {
                        if (response.Contains("Start Fan Test"))
                        {
                            cmdresult = true;
                        }

                    }
                    else
                    {

                        if (response.Contains("Stop Fan Test"))
                        {
                            cmdresult = true;
                        }


                    }
                    // The poll interval scales with SSH_REPLY_TIMEOUT. For example, a 5000 ms
                    // timeout polls every 100 ms, about a hundred reads within the ten-second
                    // window.
                    Thread.Sleep(SSH_REPLY_TIMEOUT/50);
                    Application.DoEvents();
                }

                // On failure the link is closed before returning, the same as on success. Only the
                // exception path skips the close.
                if (cmdresult == false)
                {
                    s = "Fan Test " + modText + " error: command not completed!";
                    S.ActiveStep.IRISFailureDescription = s;
                    DisplayMessage(s);
                    m_ActiveSession.ActionDetail = s;
                    UpdateDisplay();

                    if (ServerLink != null && ServerLink.IsConnected)
                    {
                        ServerLink.Close();
                    }
                    ServerLink = null;

                    return false;

                }

                s = "Fan Test " + modText + " command completed";
                DisplayMessage(s);
                m_ActiveSession.ActionDetail = s;
                UpdateDisplay();

                if (ServerLink != null && ServerLink.IsConnected)
                {
                    ServerLink.Close();
                }
                ServerLink = null;

                return true;


            }
            catch (Exception ex)
            {
                // Any exception in the try, from connecting, reading or writing, becomes the
                // failure description verbatim.
                s = ex.Message;
                S.ActiveStep.IRISFailureDescription = s;
                DisplayMessage(s);
                m_ActiveSession.ActionDetail = s;
                UpdateDisplay();

                return false;
            }



        }

        /// <summary>
        /// Programs new firmware into a MEZZO DUT over PBus on Ethernet, unless the device already
        /// reports the requested version and Force is not set. The step reads the firmware file,
        /// cuts it into 1024-byte blocks and then runs four request/reply exchanges in order:
        /// version query, erase, block transfer (one per block) and a final update command. Each
        /// exchange resends up to ten times while no reply is pending, and fails on the first reply
        /// that does not parse or has the wrong payload size.
        /// </summary>
        public bool DoMezzo_FirmwareUpdate(BurnInSession S)
        {
            string
                s = "";

            s = "Mezzo Firmware Update: looking for device...";
            m_ActiveSession.ActionDetail = s;
            DisplayMessage(s);

            // Only an empty file name is rejected here. A missing or unreadable file is caught
            // later, when the file is opened.
            if (S.ActiveStep.FirmwareFile == "")
            {
                s = "Mezzo Firmware Update error: undefined firmware file.";
                S.ActiveStep.IRISFailureDescription = s;
                m_ActiveSession.ActionDetail = s;
                DisplayMessage(s);
                return false;
            }


            // The command string is trimmed before splitting, so surrounding spaces do not end up
            // in the last field. Index 1 is the target version, index 2 carries the force flag and
            // an optional index 3 the addressing mode.
            string[]
                LO = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' });

            if (LO.Length < 3)
            {
                s = "Mezzo Firmware Update error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = s;
                m_ActiveSession.ActionDetail = s;
                DisplayMessage(s);
                return false;
            }

            S.ActiveStep.FirmwareVersion = LO[1] != null ? LO[1] : "";
            // The force flag is a case-sensitive substring test on the third field, so
            // "Force=True" matches and "force=true" does not.
            bool Force = LO[2].Contains("Force=True") ? true : false;
            string DHCPStatus = "Static";
            // The addressing mode is read only when there are exactly four fields. Any other count
            // keeps the "Static" default.
            if (LO.Length == 4)
            {
                DHCPStatus = LO[3].ToString();
            }


            string
                ipAddr = "";


            s = "Mezzo Firmware Update: looking for device...";
            DisplayMessage(s);
            m_ActiveSession.ActionDetail = s;
            UpdateDisplay();
            // This is the same address lookup as in the fan test: the entity by DUT serial when
            // CheckExactSerial is set, otherwise the first entity.
            if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
            {
                if (m_AmpPTECommunicationManager.CheckExactSerial)
                {
                    if (m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber) != null)
                    {
                        ipAddr = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber).IpAddress.ToString();
                    }
                    else
                    {
                        ipAddr = "";
                    }
                }
                else
                {

                    ipAddr = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }

            }

            if (ipAddr == "")
            {
                // Unlike the fan test, the ping runs whatever DHCPStatus says. An unanswered ping
                // forces DHCP, but this message does not touch the failure description.
                if (!DoPingStatic(new System.Net.IPAddress(new byte[] { 192, 168, 10, 109 })))
                {
                    //Fallback in DHCP if ping fails
                    DHCPStatus = "Dynamic";
                    s = "Mezzo Firmware Update: force DHCP use because ping on 192.168.10.109 is not responding!";
                    DisplayMessage(s);
                    m_ActiveSession.ActionDetail = s;
                    UpdateDisplay();

                }
                // A mode other than "Static", whether given in the command string or forced by the
                // ping, goes to the DHCP lookup with a 60-second limit.
                if (DHCPStatus == "Static")
                {
                    ipAddr = "192.168.10.109";

                }
                else if (!(GetDUTIPfromDHCP(S, out ipAddr, false, 60000)))
                {
                    s = "Mezzo Firmware Update error: Garsalin DUT not found on DHCP!";
                    S.ActiveStep.IRISFailureDescription = s;
                    DisplayMessage(s);
                    m_ActiveSession.ActionDetail = s;
                    UpdateDisplay();

                    return false;
                }
            }

            s = "Connecting to DUT on IP: " + ipAddr;

            m_ActiveSession.ActionDetail = s;

            DisplayMessage(s);


            // Only the MEZZO family is handled. Every other family fails before any file is read or
            // any frame is sent.
            if (S.DUT.Family == DalroVio.Audio.Test.BurnInTypes.enDUTFamily.MEZZO)
            {
                // The transport and the later frame parsing both use the "MZO" tag. The connection
                // is opened here, before the file is read, so a bad file still leaves an opened
                // transport behind.
                DalroVio.Audio.Test.PBus.PBusTransport m_pbust = new DalroVio.Audio.Test.PBus.PBusTransport(DalroVio.Audio.Test.PBus.PBusMode.Ethernet, 8002, "MZO");
                m_pbust.initializeConnection(ipAddr, 8002);


                // Each exchange gets its own request/response frame pair, so the state of one
                // reply never mixes with another's.
                DalroVio.Audio.Test.PBus.PBusFrameReq m_frmreq = new DalroVio.Audio.Test.PBus.PBusFrameReq();
                DalroVio.Audio.Test.PBus.PBusFrameResp m_frmresp = new DalroVio.Audio.Test.PBus.PBusFrameResp();

                DalroVio.Audio.Test.PBus.PBusFrameReq m_fwVersFrame = new DalroVio.Audio.Test.PBus.PBusFrameReq();
                DalroVio.Audio.Test.PBus.PBusFrameResp m_fwVersFrameresp = new DalroVio.Audio.Test.PBus.PBusFrameResp();

                DalroVio.Audio.Test.PBus.PBusFrameReq m_eraseFrame = new DalroVio.Audio.Test.PBus.PBusFrameReq();
                DalroVio.Audio.Test.PBus.PBusFrameResp m_eraseFrameresp = new DalroVio.Audio.Test.PBus.PBusFrameResp();

                DalroVio.Audio.Test.PBus.PBusFrameReq m_fwTransferFrame = new DalroVio.Audio.Test.PBus.PBusFrameReq();
                DalroVio.Audio.Test.PBus.PBusFrameResp m_fwTransferFrameresp = new DalroVio.Audio.Test.PBus.PBusFrameResp();

                DalroVio.Audio.Test.PBus.PBusFrameReq m_fwUpdateFrame = new DalroVio.Audio.Test.PBus.PBusFrameReq();
                DalroVio.Audio.Test.PBus.PBusFrameResp m_fwUpdateFrameresp = new DalroVio.Audio.Test.PBus.PBusFrameResp();

                DalroVio.Audio.Test.PBus.PBusCmd_DiscoveryCmd m_discCmd = new DalroVio.Audio.Test.PBus.PBusCmd_DiscoveryCmd();
                DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwInfo m_fwInfoCmd = new DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwInfo();
                DalroVio.Audio.Test.PBus.PBusMezzoCmd_EraseCmd m_eraseCmd = new DalroVio.Audio.Test.PBus.PBusMezzoCmd_EraseCmd();

                string FWFile = S.ActiveStep.FirmwareFile;
                FileStream FWFileBin;

                byte[] FWBuffer = new byte[0];

                // Any failure to open or read the file becomes a single "cannot find" failure,
                // whatever the actual cause.
                try
                {
                    //read the firmware file to be written
                    FWFileBin = new FileStream(FWFile, FileMode.Open);
                    // The buffer is sized to the whole file, and the file is read in one call.
                    FWBuffer = new byte[FWFileBin.Length];

                    if (FWFileBin.Length < 2147483647)
                    {
                        FWFileBin.Read(FWBuffer, 0, (int)FWFileBin.Length);
                        FWFileBin.Close();

                    }
                }
                catch
                {
                    s = "Mezzo Firmware Update error: cannot find fw file to be written";
                    S.ActiveStep.IRISFailureDescription = s;
                    m_ActiveSession.ActionDetail = s;
                    DisplayMessage(s);
                    return false;
                }

                //  loop from 0 to buffersize for 1024 bytes block and create fwupdatecmds
                List<DalroVio.Audio.Test.PBus.PBusMezzoCmd_Firmware> FwCmds =
                         new List<DalroVio.Audio.Test.PBus.PBusMezzoCmd_Firmware> { };

                DalroVio.Audio.Test.PBus.PBusCmdReq[] BlockTransferCmds =
                    new DalroVio.Audio.Test.PBus.PBusCmdReq[] { };

                int maxblocksize = 1024;
                // Only files larger than one block are split. A file of 1024 bytes or less leaves
                // BlockTransferCmds empty, so the transfer loop below sends no frames.
                if (FWBuffer.Count() > maxblocksize)
                {
                    // Block count is rounded up. For a 2500-byte file, 2500 / 1024 = 2 with
                    // remainder 452, so n = 3.
                    int n = FWBuffer.Count() / maxblocksize;
                    if (FWBuffer.Count() % maxblocksize != 0)
                    {
                        n++;
                    }
                    BlockTransferCmds = new DalroVio.Audio.Test.PBus.PBusCmdReq[n];
                    int LeftBytes = FWBuffer.Count();
                    int offset = 0;
                    byte[] buff = new byte[0];
                    int count = 0;
                    // LeftBytes holds the total size and offset advances by a full block each
                    // pass. For 2500 bytes the blocks start at 0, 1024 and 2048, and the loop
                    // stops when offset reaches 3072.
                    while (LeftBytes - offset > 0)
                    {
                        // Full blocks are copied as they are. The last partial block copies the
                        // remaining bytes and fills the rest of its 1024 bytes with 0xFF: for 2500
                        // bytes, 452 data bytes and 572 fill bytes.
                        if (LeftBytes - offset > maxblocksize)
                        {
                            buff = new byte[maxblocksize];
                            System.Array.Copy(FWBuffer, offset, buff, 0, maxblocksize);
                        }
                        else
                        {
                            // pad with 0xFF to complete block
                            buff = new byte[maxblocksize];
                            System.Array.Copy(FWBuffer, offset, buff, 0, LeftBytes - offset);
                            for (int i = LeftBytes - offset; i < maxblocksize; i++)
                            {
                                buff[i] = 0xff;
                            }

                        }
                        // Each block command carries its byte offset into the image together with
                        // its fixed-size data, so the device can place every block.
                        DalroVio.Audio.Test.PBus.PBusMezzoCmd_Firmware FwCmd =
                            new DalroVio.Audio.Test.PBus.PBusMezzoCmd_Firmware((UInt32)offset, buff);

                        FwCmds.Add(FwCmd);
                        // FwCmds keeps the block commands themselves, and BlockTransferCmds holds
                        // their request wrappers in offset order. Only the wrappers are sent
                        // later.
                        DalroVio.Audio.Test.PBus.PBusCmdReq BlockTransferCmd =
                            new DalroVio.Audio.Test.PBus.PBusCmdReq(ref FwCmd);

                        BlockTransferCmds[count] = BlockTransferCmd;

                        offset += maxblocksize;
                        count++;
                    }

                }



                // The final update command is built from the whole unpadded image and its real
                // length, not from the padded blocks.
                DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwUpdate m_fwUpd_Cmd =
                    new DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwUpdate(FWBuffer, (uint)FWBuffer.Count());

                DalroVio.Audio.Test.PBus.PBusCmdReq m_discreq = new DalroVio.Audio.Test.PBus.PBusCmdReq(ref m_discCmd);
                DalroVio.Audio.Test.PBus.PBusCmdReq m_fwInforeq = new DalroVio.Audio.Test.PBus.PBusCmdReq(ref m_fwInfoCmd);
                DalroVio.Audio.Test.PBus.PBusCmdReq m_erasereq = new DalroVio.Audio.Test.PBus.PBusCmdReq(ref m_eraseCmd);
                DalroVio.Audio.Test.PBus.PBusCmdReq m_fwUpdReq = new DalroVio.Audio.Test.PBus.PBusCmdReq(ref m_fwUpd_Cmd);

                // maxRetry of 1 means each send is followed by a single check for pending data. If
                // nothing is pending, the frame is resent, up to maxConnectionRetry (10) sends per
                // exchange.
                int
                    retry = 0,
                    maxRetry = 1,
                    connectionRetry = 0,
                    maxConnectionRetry = 10;


                // Each request goes into its own frame once. The transfer frame is the exception
                // and is refilled per block in the loop below.
                m_frmreq.addCmd(ref m_discreq);
                m_fwVersFrame.addCmd(ref m_fwInforeq);
                m_eraseFrame.addCmd(ref m_erasereq);
                m_fwUpdateFrame.addCmd(ref m_fwUpdReq);

                //Firmware version request
                do
                {
                    // This outer loop sends the frame again after every check that finds no
                    // pending data. It breaks once a reply has been handled, or stops after ten
                    // sends or on a stop request.
                    m_pbust.sendFrame(ref m_fwVersFrame);
                    Thread.Sleep(10);
                    // retry is reset for each send. It stays 0 when a reply is handled, because
                    // the inner break skips the increment, and becomes 1 when nothing was pending.
                    // The check after the inner loop relies on this.
                    retry = 0;

                    do
                    {
                        try
                        {
                            // processPendingData returning true means a frame or a timeout was
                            // seen. Only then is the collected data parsed, so a timeout reaches
                            // the parser and fails the step instead of causing a resend.
                            if (m_pbust.processPendingData())
                            {
                                //frame detected or timeout
                                List<byte>
                                    buffer = new List<byte>();


                                buffer = m_pbust.m_pbusencapsulation.collectedUnpackedData;


                                // The version reply is read from the first command of the parsed
                                // frame. A frame that does not parse ends the step without a
                                // resend.
                                if (m_fwVersFrameresp.inByteStream(buffer, ref m_fwVersFrameresp, "MZO"))
                                {
                                    DalroVio.Audio.Test.PBus.PBusCmd fwVersCmd =
                                        new DalroVio.Audio.Test.PBus.PBusCmd();
                                    //verific fw version
                                    fwVersCmd = m_fwVersFrameresp.cmds()[0];
                                    DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwInfo fwInfoRpl =
                                        new DalroVio.Audio.Test.PBus.PBusMezzoCmd_fwInfo(ref fwVersCmd);

                                    string fwSerial = "";
                                    // GetFWInfo fills fwSerial with the version text the device
                                    // reports. Failing to read it ends the step.
                                    if (!fwInfoRpl.GetFWInfo(ref fwSerial))
                                    {
                                        s = "Mezzo Firmware Update error on fwVersFrameresp: wrong Firmware Version received!";
                                        S.ActiveStep.IRISFailureDescription = s;
                                        m_ActiveSession.ActionDetail = s;
                                        DisplayMessage(s);
                                        return false;
                                    }

                                    s = "Mezzo Firmware Update fwVersFrameresp: Firmware Serial " + fwSerial;
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);


                                    if (Force)
                                    {
                                        s = "Forced programming; found version " + fwSerial + "; updating to : " + S.ActiveStep.FirmwareVersion;
                                        m_ActiveSession.ActionDetail = s;
                                        DisplayMessage(s);
                                    }
                                    else
                                    {
                                        // Skipping is a substring test, so a target of "1.2" also
                                        // counts as already installed when the device reports
                                        // "1.2.7". An empty target never skips.
                                        if (S.ActiveStep.FirmwareVersion != null && S.ActiveStep.FirmwareVersion != "" && fwSerial.Contains(S.ActiveStep.FirmwareVersion))
                                        {
                                            s = "Firmware is already " + S.ActiveStep.FirmwareVersion + ". Skipping Firmware Update";
                                            m_ActiveSession.ActionDetail = s;
                                            DisplayMessage(s);
                                            return true;
                                        }
                                        else
                                        {
                                            s = "Found version " + fwSerial + "; updating to : " + S.ActiveStep.FirmwareVersion;
                                            m_ActiveSession.ActionDetail = s;
                                            DisplayMessage(s);
                                        }
                                    }
                                    // Leaves the inner loop with retry still 0, which makes the
                                    // outer check below treat the exchange as done.
                                    break;
                                }
                                else
                                {
                                    s = "Mezzo Firmware Update error on unpacking fwVersFrameresp";
                                    S.ActiveStep.IRISFailureDescription = s;
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);
                                    return false;
                                }

                            }
                            // The wait after a check with nothing pending scales with
                            // SSH_REPLY_TIMEOUT. For example, a 5000 ms timeout waits 10 ms.
                            Thread.Sleep(SSH_REPLY_TIMEOUT/500);
                            retry++;
                        }
                        catch
                        {
                            s = "Mezzo Firmware Update catch error on unpacking fwVersFrameresp";
                            S.ActiveStep.IRISFailureDescription = s;
                            m_ActiveSession.ActionDetail = s;
                            DisplayMessage(s);
                            return false;
                        }
                    } while (retry < maxRetry);

                    // retry equals maxRetry only when the single check found nothing. That counts
                    // as a failed send and triggers a resend, and any other value means a reply
                    // was handled.
                    if (retry != maxRetry)
                    {
                        //working with communication break loop is ok
                        break;
                    }
                    else
                    {
                        connectionRetry++;
                        s = "Mezzo Firmware Update retry send...";
                        m_ActiveSession.ActionDetail = s;
                        DisplayMessage(s);
                        Thread.Sleep(100);
                    }

                } while (!StopRequested && connectionRetry < maxConnectionRetry);

                // A stop request fails the step here even if the reply had already arrived,
                // because StopRequested is checked again after the loop.
                if (StopRequested || connectionRetry == maxConnectionRetry)
                {
                    s = "Mezzo Firmware Update error: no connection for fwVersFrameresp";
                    S.ActiveStep.IRISFailureDescription = s;
                    m_ActiveSession.ActionDetail = s;
                    DisplayMessage(s);
                    return false;
                }


                //erase module command
                connectionRetry = 0;
                // The erase exchange uses the same send-and-check retry pattern. It runs only
                // after a version reply that did not lead to an early skip.
                do
                {
                    m_pbust.sendFrame(ref m_eraseFrame);
                    Thread.Sleep(100);
                    retry = 0;

                    do
                    {
                        try
                        {
                            if (m_pbust.processPendingData())
                            {
                                //frame detected or timeout
                                List<byte>
                                    buffer = new List<byte>();


                                buffer = m_pbust.m_pbusencapsulation.collectedUnpackedData;
                                // The erase reply counts as valid only when it parses and its
                                // first command has a one-byte payload. Anything else fails at
                                // once.
                                if (m_eraseFrameresp.inByteStream(buffer, ref m_eraseFrameresp, "MZO") && m_eraseFrameresp.cmds()[0].size() == 1)
                                {
                                    s = "Mezzo Firmware Update : Erase command right executed!";
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);
                                    break;
                                }
                                else
                                {
                                    s = "Mezzo Firmware Update error on unpacking eraseFrameresp";
                                    S.ActiveStep.IRISFailureDescription = s;
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);
                                    return false;
                                }


                            }
                            Thread.Sleep(10);
                            retry++;
                        }
                        catch
                        {
                            s = "Mezzo Firmware Update catch error on unpacking eraseFrameresp";
                            S.ActiveStep.IRISFailureDescription = s;
                            m_ActiveSession.ActionDetail = s;
                            DisplayMessage(s);
                            return false;
                        }
                    } while (retry < maxRetry);

                    // Same meaning as in the version exchange: retry equal to maxRetry means no
                    // reply was pending, so the erase frame is sent again.
                    if (retry != maxRetry)
                    {
                        //working with communication break loop is ok
                        break;
                    }
                    else
                    {
                        connectionRetry++;
                        s = "Mezzo Firmware Update retry send...";
                        m_ActiveSession.ActionDetail = s;
                        DisplayMessage(s);
                        Thread.Sleep(100);
                    }

                } while (!StopRequested && connectionRetry < maxConnectionRetry);

                // The erase must be confirmed before any block is sent. Ten unanswered sends or a
                // stop request end the step here.
                if (StopRequested || connectionRetry == maxConnectionRetry)
                {
                    s = "Mezzo Firmware Update error: no connection for eraseFrameresp";
                    S.ActiveStep.IRISFailureDescription = s;
                    m_ActiveSession.ActionDetail = s;
                    DisplayMessage(s);
                    return false;
                }


                //pause to let the DUT prepare to receive the new fw
                Thread.Sleep(400);



                // Blocks are sent strictly in offset order, and each must be confirmed before the
                // next goes out. One bad reply or ten unanswered sends for any block aborts the
                // whole update.
                for (int i = 0; i < BlockTransferCmds.Count(); i++)
                {
                    // A fresh request wrapper is made per block from the stored command.
                    DalroVio.Audio.Test.PBus.PBusCmdReq m_fwTranChunkreq = new DalroVio.Audio.Test.PBus.PBusCmdReq(ref BlockTransferCmds[i]);

                    // The transfer frame is cleared first so it carries only the current block.
                    // Without this, earlier blocks would be sent again in the same frame.
                    m_fwTransferFrame.clearCmd();
                    m_fwTransferFrame.addCmd(ref m_fwTranChunkreq);
                    //FW transfer Attempt for packet i-th of max BlockTransferCmds.Count
                    connectionRetry = 0;
                    do
                    {
                        m_pbust.sendFrame(ref m_fwTransferFrame);
                        Thread.Sleep(10);
                        retry = 0;

                        do
                        {
                            try
                            {
                                if (m_pbust.processPendingData())
                                {
                                    //frame detected or timeout
                                    List<byte>
                                        buffer = new List<byte>();


                                    buffer = m_pbust.m_pbusencapsulation.collectedUnpackedData;


                                    if (m_fwTransferFrameresp.inByteStream(buffer, ref m_fwTransferFrameresp, "MZO"))
                                    {


                                        // A block counts as accepted only when the reply's first
                                        // command has a payload of exactly one block size (1024
                                        // bytes).
                                        if (m_fwTransferFrameresp.cmds()[0].size() == maxblocksize)
                                        {
                                            // Progress counts the blocks sent so far. Block 2 of 3
                                            // gives 2 / 3 * 100 = 66.67, which Convert.ToInt16
                                            // rounds to 67.
                                            s =
                                                "Mezzo Firmware Update command: " +
                                                Convert.ToInt16((i + 1) / (double)BlockTransferCmds.Count() * 100).ToString()
                                                + "% completed";

                                            m_ActiveSession.ActionDetail = s;
                                            UpdateDisplay();
                                            Application.DoEvents();
                                            break;
                                        }
                                        else
                                        {
                                            s = "Mezzo Firmware Update error on unpacking fwTransferFrameresp";
                                            S.ActiveStep.IRISFailureDescription = s;
                                            m_ActiveSession.ActionDetail = s;
                                            DisplayMessage(s);
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        s = "Mezzo Firmware Update error on unpacking fwTransferFrameresp";
                                        S.ActiveStep.IRISFailureDescription = s;
                                        m_ActiveSession.ActionDetail = s;
                                        DisplayMessage(s);
                                        return false;
                                    }

                                }
                                Thread.Sleep(2);
                                retry++;
                            }
                            catch
                            {
                                s = "Mezzo Firmware Update catch error on unpacking fwTransferFrameresp";
                                S.ActiveStep.IRISFailureDescription = s;
                                m_ActiveSession.ActionDetail = s;
                                DisplayMessage(s);
                                return false;
                            }
                        } while (retry < maxRetry);

                        // No pending reply means the same block frame is sent again, with the
                        // retry message showing the percentage of this block.
                        if (retry != maxRetry)
                        {
                            //working with communication break loop is ok
                            break;
                        }
                        else
                        {
                            connectionRetry++;
                            s = "Mezzo Firmware Update retry send at " +
                                Convert.ToInt16((i + 1) / (double)BlockTransferCmds.Count() * 100).ToString() + "% ...";
                            m_ActiveSession.ActionDetail = s;
                            DisplayMessage(s);
                            Thread.Sleep(100);
                        }

                    } while (!StopRequested && connectionRetry < maxConnectionRetry);

                    // The per-block connection check also reacts to a stop request, so stopping
                    // during the transfer ends the step with a connection error.
                    if (StopRequested || connectionRetry == maxConnectionRetry)
                    {
                        s = "Mezzo Firmware Update error: no connection for fwTransferFrameresp";
                        S.ActiveStep.IRISFailureDescription = s;
                        m_ActiveSession.ActionDetail = s;
                        DisplayMessage(s);
                        return false;
                    }
                }// END i cycle for transfer fw block


                //FW update Attempt
                connectionRetry = 0;
                do
                {
                    // The final update command is sent only after every block has been confirmed.
                    m_pbust.sendFrame(ref m_fwUpdateFrame);
                    Thread.Sleep(10);
                    retry = 0;

                    do
                    {
                        try
                        {
                            if (m_pbust.processPendingData())
                            {
                                //frame detected or timeout
                                List<byte>
                                    buffer = new List<byte>();


                                buffer = m_pbust.m_pbusencapsulation.collectedUnpackedData;
                                // The update reply is valid only when it parses and its first
                                // command has a six-byte payload.
                                if (m_fwUpdateFrameresp.inByteStream(buffer, ref m_fwUpdateFrameresp, "MZO") && m_fwUpdateFrameresp.cmds()[0].size() == 6)
                                {
                                    s = "Mezzo Firmware Update: FW Update command right executed!";
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);
                                    break;
                                }
                                else
                                {
                                    s = "Mezzo Firmware Update error on unpacking fwUpdateFrameresp";
                                    S.ActiveStep.IRISFailureDescription = s;
                                    m_ActiveSession.ActionDetail = s;
                                    DisplayMessage(s);
                                    return false;
                                }


                            }
                            Thread.Sleep(10);
                            retry++;
                        }
                        catch
                        {
                            s = "Mezzo Firmware Update catch error on unpacking fwUpdateFrameresp";
                            S.ActiveStep.IRISFailureDescription = s;
                            m_ActiveSession.ActionDetail = s;
                            DisplayMessage(s);
                            return false;
                        }
                    } while (retry < maxRetry);

                    if (retry != maxRetry)
                    {
                        //working with communication break loop is ok
                        break;
                    }
                    else
                    {
                        connectionRetry++;
                        s = "Mezzo Firmware Update retry send...";
                        m_ActiveSession.ActionDetail = s;
                        DisplayMessage(s);
                        Thread.Sleep(100);
                    }

                } while (!StopRequested && connectionRetry < maxConnectionRetry);

                // Only after this check passes does the step report success. The device's final
                // result after the update is not awaited here.
                if (StopRequested || connectionRetry == maxConnectionRetry)
                {
                    s = "Mezzo Firmware Update error: no connection for fwUpdateFrameresp";
                    S.ActiveStep.IRISFailureDescription = s;
                    m_ActiveSession.ActionDetail = s;
                    DisplayMessage(s);
                    return false;
                }
            }
            else
            {
                // Families other than MEZZO fail here, after the address lookup but before any
                // file is read or any frame is sent.
                s = "Mezzo Firmware Update error: DUT is not MEZZO";
                S.ActiveStep.IRISFailureDescription = s;
                m_ActiveSession.ActionDetail = s;
                DisplayMessage(s);
                return false;
            }
            // Reached only by a MEZZO DUT that passed all four exchanges. The already-installed
            // path returned true earlier.
            s = "Mezzo Firmware Update command sent OK.";
            m_ActiveSession.ActionDetail = s;
            DisplayMessage(s);
            return true;


        }

        private bool DHCPGetGarsalinIpAddress(BurnInSession S, ref string ipAddress)
        {
            ipAddress = "";
            return false;
        }

        #region Http Utility
        /// <summary>
        /// Event handler for http request from http client
        /// </summary>
        private void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Stores one completed upload under httpCompletedObj so a thread polling httpCompleted
            // sees the result lists and the flag change together.
            lock (httpCompletedObj)
            {
                // e.Result is read only when there is no error. On WebClient a failed upload throws
                // from Result.
                if (e.Error == null)
                {
                    httpCompletedMessageListener.Add(e.Result);
                }
                // The error message goes to its own list, so callers can tell failed uploads from
                // successful replies.
                if (e.Error != null && e.Error.Message != null)
                {
                    httpCompletedMessageErrorListener.Add(e.Error.Message);
                }
                // Removing this handler from the sending WebClient means a client reused for
                // another upload does not call it again for earlier work.
                WebClient wc = (WebClient)sender;
                wc.UploadStringCompleted -= new UploadStringCompletedEventHandler(client_UploadStringCompleted);
                // The flag is set last, after the lists are filled, so a poller that sees it true
                // finds this upload's result or error already recorded.
                httpCompleted = true;
            }
        }
        #endregion

        /// <summary>
        /// Shows a message in the session detail and the message display. Unlike the inline blocks
        /// in the step methods, it neither refreshes the display nor sets a failure description.
        /// </summary>
        private void showSessionMessage(string message)
        {
            m_ActiveSession.ActionDetail = message;
            DisplayMessage(message);
        }

        /// <summary>
        /// Utility function for adding : characters to create standard MAC address.
        /// </summary>
        private static string FormatMAC(string MacAddressString)
        {
            // Groups the first six characters as three pairs, and six more as three further pairs
            // when the input is longer than six. "001A2B3C4D5E" gives "00:1A:2B:3C:4D:5E", and
            // "001A2B" gives "00:1A:2B".
            try
            {
                string formattedMac = MacAddressString.Substring(0, 2) + ":" + MacAddressString.Substring(2, 2) + ":" +
                                MacAddressString.Substring(4, 2);
                // Any length from seven to eleven makes a later Substring throw, and the catch
                // returns "". Characters after the twelfth are ignored.
                if (MacAddressString.Length > 6)
                {
                    formattedMac = formattedMac + ":" + MacAddressString.Substring(6, 2) + ":" +
                                    MacAddressString.Substring(8, 2) + ":" + MacAddressString.Substring(10, 2);
                }
                return formattedMac;
            }
            catch
            {
                // Null input or input too short for the pairs also ends here, so callers get ""
                // instead of an exception.
                return "";
            }
           
        }

  
        #region Shell Command Resolution
        /// <summary>
        /// Event handler for OutputDataReceived for all platform
        /// </summary>
        private void processstartInfoListener_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Output and error lines share one list and one lock, so they are kept in the order
            // they arrived from either stream.
            lock (LockstartInfoMessageListener)
            {
                if (e.Data != null)
                {
                    // Splitting on both '\r' and '\n' leaves an empty entry for each "\r\n" pair:
                    // "a\r\nb" adds "a", "" and "b".
                    startInfoMessageListener.AddRange(e.Data.Split(new char[] { '\n', '\r' }).ToList());
                }
            }
        }
        /// <summary>
        /// Event handler for ErrorDataReceived for all platform
        /// </summary>
        private void processstartInfoListener_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (LockstartInfoMessageListener)
            {
                if (e.Data != null)
                {
                    // Error output goes to the same list as standard output, so readers of the
                    // list cannot tell the two streams apart.
                    startInfoMessageListener.AddRange(e.Data.Split(new char[] { '\n', '\r' }).ToList());
                }
            }
        }
        #endregion
    }

}
