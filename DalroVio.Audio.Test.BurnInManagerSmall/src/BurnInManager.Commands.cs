/*
 * Runs burn-in steps that drive a DUT of the MEZZO family over PBus on UDP port 8002:
 * tone-generator setup, a network-settings write with read-back check, reboot, reset, and a
 * broadcast discovery. Each step splits S.ActiveStep.CommandString on '|' and ',' and reports
 * progress through DisplayMessage and m_ActiveSession.ActionDetail. Failures also go to the step's
 * IRISFailureDescription and make the step return false. DoMezzo_Discovery refills the shared
 * m_AmpPTECommunicationManager and sets its CheckExactSerial flag, and the other steps read both
 * to pick the DUT address, so running discovery first decides which address they use. If discovery
 * found nothing, they fall back to GetDUTIPfromDHCP or to the fixed address 192.168.10.109. For a
 * DUT of any other family, the tone, network, reboot and reset steps skip the device work and
 * report success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.TestPlanSmall;
using System.Threading;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    //============================================================================================================
    //
    //     COMMAND ALGORITHMS
    //
    //============================================================================================================

    public partial class BurnInManager
    {
        //--------------------------- MEZZO TONE GENERATOR -----------------------------
        public bool DoMezzo_ToneGenerator(BurnInSession S)
        {
            // Sets up the DUT's tone generator from twelve parameters in the command string, after
            // finding the DUT's IP and opening a PBus UDP connection to it. The actual frame
            // exchange is done by Mezzo_ToneGenerator; this method only resolves the address,
            // converts the parameters and reports the outcome.
            bool res = true;
            string feedback_message = "";
            // Only this step drops empty entries, so "A||B" yields two chunks here instead of
            // three; an empty field therefore shifts every later parameter one position left
            // rather than failing its conversion.
            string[] commandChunks = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Chunk 0 is not read as a parameter; chunks 1 to 12 are, so at least 13 chunks are
            // needed. Any chunks beyond index 12 are ignored.
            if(commandChunks.Length < (6+6+1))   //fixed lenght
            {
                feedback_message = "Mezzo Tone Generator error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = feedback_message;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);
                return false;
            }
            // UpdateDisplay is called after the message so the operator sees the search status
            // before the DHCP lookup below, which can take up to 60 s.
            feedback_message = "Mezzo Tone Generator: looking for device...";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);
            UpdateDisplay();

            // A DUT of any other family skips all device work and falls through to the success
            // message at the end.
            if (S.DUT.Family == enDUTFamily.MEZZO)    //assert device is Mezzo
            {
                //try to read from batch, otherwise auto discover
                string mzoIP = "";
                // Address priority: first an entity left by a previous DoMezzo_Discovery, then
                // DHCP. An empty string means no address was found yet.
                if(m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    // CheckExactSerial was set by the discovery step's read-only flag; when true,
                    // only the entity whose serial matches this DUT is used, otherwise the first
                    // discovered entity is taken regardless of serial.
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        RemoteEntityPTE e = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber);
                        if (e != null)
                            mzoIP = e.IpAddress.ToString();
                        else
                            mzoIP = "";
                    }
                    else
                        mzoIP = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }
                // Reached when there are no discovered entities or when none matched the serial;
                // the DHCP lookup may wait up to 60000 ms before this step fails.
                if(mzoIP == "")
                    if (!GetDUTIPfromDHCP(S, out mzoIP, false, 60000))
                    {
                        feedback_message = "Mezzo Tone Generator error: Garsalin DUT not found on DHCP!";
                        S.ActiveStep.IRISFailureDescription = feedback_message;
                        DisplayMessage(feedback_message);
                        m_ActiveSession.ActionDetail = feedback_message;
                        UpdateDisplay();
                        return false;
                    }
                feedback_message = "Connecting to DUT on IP: " + mzoIP;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);

                // A fresh transport and fresh request/response buffers are built for each step;
                // they are passed by ref to the command helper, which fills and parses them.
                PBusTransport conn = new PBusTransport(PBusMode.UDP, 8002, "MZO");
                PBusFrameReq frameReq = new PBusFrameReq();   //global cmd buffer for REQ creation
                PBusFrameResp frameResp = new PBusFrameResp(); //cmd buffer for parsing received RESP

                // The connection targets the resolved IP on the same port 8002 given to the
                // transport constructor.
                conn.initializeConnection(mzoIP, 8002);

                // GET PARAMETERS
                string node = "";
                bool enableFlag = false;
                float gainAmp = 0;
                float frequency = 0;
                float inputChannelLeft = 0;
                float inputChannelRight = 0;
                float generatorLevel = 0;
                bool loadShare = false;
                float loadShareRatio = 0;
                float noiseGainGenerator = 0;
                float generatorPauseOn = 0;
                bool nodeSurroundMode = false;
                // Parameters are taken by fixed position: 1 node, 2 enable, 3 gain, 4 frequency, 5
                // and 6 left and right input channel, 7 generator level, 8 load share, 9 load
                // share ratio, 10 noise gain, 11 generator pause, 12 surround mode. Any conversion
                // error aborts the step before anything is sent.
                try
                {
                    node = commandChunks[1];
                    // Boolean.Parse accepts "True" or "false" in any letter case with surrounding
                    // spaces; values such as "1" or "yes" throw and end up in the catch below.
                    enableFlag = Boolean.Parse(commandChunks[2]);
                    // InvariantCulture makes "1.5" parse as one and a half on every machine
                    // locale; "1,5" cannot occur because ',' is already a chunk separator.
                    gainAmp = float.Parse(commandChunks[3], System.Globalization.CultureInfo.InvariantCulture);                    
                    frequency = float.Parse(commandChunks[4], System.Globalization.CultureInfo.InvariantCulture);
                    inputChannelLeft = float.Parse(commandChunks[5], System.Globalization.CultureInfo.InvariantCulture);
                    inputChannelRight = float.Parse(commandChunks[6], System.Globalization.CultureInfo.InvariantCulture);
                    generatorLevel = float.Parse(commandChunks[7], System.Globalization.CultureInfo.InvariantCulture);
                    loadShare = Boolean.Parse(commandChunks[8]);
                    loadShareRatio = float.Parse(commandChunks[9], System.Globalization.CultureInfo.InvariantCulture);
                    noiseGainGenerator = float.Parse(commandChunks[10], System.Globalization.CultureInfo.InvariantCulture);
                    generatorPauseOn = float.Parse(commandChunks[11], System.Globalization.CultureInfo.InvariantCulture);
                    nodeSurroundMode = Boolean.Parse(commandChunks[12]);
                }
                catch(Exception e1)
                {
                    // Both the generic conversion message and the exception text are shown, but
                    // only the generic message is stored as the step's failure description.
                    feedback_message = "Mezzo Tone Generator error: wrong input parameter conversion";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    DisplayMessage(feedback_message);
                    m_ActiveSession.ActionDetail = feedback_message;
                    UpdateDisplay();
                    DisplayMessage(e1.Message);
                    m_ActiveSession.ActionDetail = e1.Message;
                    UpdateDisplay();
                    return false;
                }
                // All converted values go unchanged to Mezzo_ToneGenerator; its false result is
                // the only failure signal checked here.
                res &= Mezzo_ToneGenerator(S, ref feedback_message, conn, ref frameReq, ref frameResp, node, enableFlag, 
                                           gainAmp, frequency, inputChannelLeft, inputChannelRight, generatorLevel, loadShare, loadShareRatio, 
                                           noiseGainGenerator, generatorPauseOn, nodeSurroundMode);
                // The helper may have written its own text into feedback_message by ref; it is
                // overwritten with this fixed failure text.
                if(!res)
                {
                    feedback_message = "Mezzo Tone Generator FAIL on command execution";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }

            // Reached both after a successful command and for a non-MEZZO DUT, where nothing was
            // sent.
            feedback_message = "Mezzo Tone Generator command sent OK.";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);

            return true;
        }


        //--------------------------- MEZZO NETWORK SETTINGS -----------------------------
        protected bool DoPingStatic(System.Net.IPAddress TargetIP)
        {
            // Returns true only when the final reply status is Success; any exception from
            // sending, for example an invalid address or a missing network, is turned into false.
            System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingOptions options = new System.Net.NetworkInformation.PingOptions();
            options.DontFragment = true;  //options for ping
            System.Net.NetworkInformation.PingReply reply;
            try
            {
                // Send the ping with default timeout
                reply = pingSender.Send(TargetIP);
                // When the first reply is not Success, the method stays here for up to a further
                // 500 ms in 20 ms steps, pumping Windows Forms messages so the UI stays
                // responsive.
                DateTime timeout = DateTime.Now.AddMilliseconds(500);  //additional timeout
                while (reply.Status != System.Net.NetworkInformation.IPStatus.Success && DateTime.Now < timeout)
                {
                    Thread.Sleep(20);
                    System.Windows.Forms.Application.DoEvents();
                }
                // The Ping object is disposed only when no exception was thrown before this point.
                pingSender.Dispose();
                pingSender = null;
            }
            catch (Exception e1)
            {
                // Any exception from sending counts as "not reachable", so the callers switch to
                // DHCP instead of aborting the step.
                return false;
            }
            //assert and return result
            return (reply.Status == System.Net.NetworkInformation.IPStatus.Success);
        }

        /// <summary>
        /// Writes a network-settings code to the DUT and then reads the setting back, recording the
        /// read value as a measurement that passes only when it matches the code written.
        /// </summary>
        public bool DoMezzo_NetworkSettings(BurnInSession S)
        {
            bool res = true;
            string feedback_message = "";
            // Without RemoveEmptyEntries, an empty field keeps its position as an empty string, so
            // at least three chunks are still required: mode at index 1 and code at index 2, as in
            // "CMD|Static,SetDynamic".
            string[] commandChunks = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' });
            // With fewer than three chunks, indexing chunk 2 below would throw, so the step fails
            // here instead.
            if(commandChunks.Length < (2 + 1))   //fixed lenght
            {
                feedback_message = "Mezzo Network Settings error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = feedback_message;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);
                return false;
            }
            // The default is immediately replaced by chunk 1; the comparison later is
            // case-sensitive, so only exactly "Static" selects the fixed address.
            string cmdparam_reset_ethernet_mode = "Static";    //default
            cmdparam_reset_ethernet_mode = commandChunks[1];
            string code = "SetDynamic"; //default
            code = commandChunks[2];
            // The status text is fixed and is shown whatever mode the command string asks for.
            feedback_message = "Mezzo Network Settings: enable DHCP on static IP 192.168.10.109";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);
            UpdateDisplay();

            // A non-MEZZO DUT skips the device work and ends at the success message at the bottom
            // of the method.
            if (S.DUT.Family == enDUTFamily.MEZZO)    //assert device is Mezzo
            {
                //try to read from batch, otherwise auto discover
                string mzoIP = "";
                // Same lookup order as the other steps: a discovered entity by exact serial or the
                // first one, otherwise the static/DHCP fallback below.
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        RemoteEntityPTE e = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber);
                        if (e != null)
                            mzoIP = e.IpAddress.ToString();
                        else
                            mzoIP = "";
                    }
                    else
                        mzoIP = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }
                if (mzoIP == "")
                {
                    // Unlike the reboot and reset steps, the ping is sent whenever no discovered
                    // address exists, even if the command already asked for Dynamic mode.
                    if (!DoPingStatic(new System.Net.IPAddress(new byte[] { 192, 168, 10, 109 }) ))
                    {
                        // A failed ping overrides a "Static" request, so an unreachable fixed
                        // address never becomes the connection target.
                        cmdparam_reset_ethernet_mode = "Dynamic";
                        feedback_message = "Mezzo Network: force DHCP use because ping on 192.168.10.109 is not responding!";
                        DisplayMessage(feedback_message);
                        m_ActiveSession.ActionDetail = feedback_message;
                        UpdateDisplay();
                    }
                    if (cmdparam_reset_ethernet_mode == "Static")
                    {
                        mzoIP = "192.168.10.109";
                    }
                    else
                    {
                        // A DHCP failure ends the step before any connection is created.
                        if (!GetDUTIPfromDHCP(S, out mzoIP, false, 60000))
                        {
                            feedback_message = "Mezzo Network Status error: Garsalin DUT not found on DHCP!";
                            S.ActiveStep.IRISFailureDescription = feedback_message;
                            DisplayMessage(feedback_message);
                            m_ActiveSession.ActionDetail = feedback_message;
                            UpdateDisplay();
                            return false;
                        }
                    }
                }
                feedback_message = "Connecting to DUT on IP: " + mzoIP;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);

                // Port 8002 over UDP is used for both the transport and the target; the same
                // buffers serve the write and the read that follow.
                PBusTransport conn = new PBusTransport(PBusMode.UDP, 8002, "MZO");
                PBusFrameReq frameReq = new PBusFrameReq();   //global cmd buffer for REQ creation
                PBusFrameResp frameResp = new PBusFrameResp(); //cmd buffer for parsing received RESP

                conn.initializeConnection(mzoIP, 8002);

                // SET AND READ BACK MEZZO NETWORK SETTINGS
                string cmdparam_reset_value_retrieved = "not read";    //default
                // This fixed name is what the recorded measurement reports in its Measures field.
                string cmdparam_reset_value = "NETWORK_SETTINGS";     //this is fixed !!!
                string cmdparam_reset_value_to_set = "";  //this is actual value to set
                string cmdparam_read_new_value = "";  //this is new value to read
                bool forceSet = false;
                // The code from chunk 2 is passed by ref for the write call; the read call
                // receives an empty string and its result comes back through its own ref argument.
                cmdparam_reset_value_to_set = code;
                // The write's result is ANDed into res, so a failed write fails the step even if
                // the read that follows succeeds.
                res &= Mezzo_NetworkStatus(S, ref feedback_message, conn, ref frameReq, ref frameResp, ref cmdparam_reset_value_to_set);
                cmdparam_read_new_value = "";
                // The second call starts from an empty value; what comes back in
                // cmdparam_read_new_value is what gets recorded and compared.
                res &= Mezzo_NetworkStatus(S, ref feedback_message, conn, ref frameReq, ref frameResp, ref cmdparam_read_new_value);
                forceSet = true;
                // The step fails if either call failed or the read value is the literal text "not
                // read".
                if (!res || cmdparam_read_new_value == "not read")
                {
                    feedback_message = "Mezzo Network Settings FAIL, found " + cmdparam_reset_value_retrieved;
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
                // The read value is recorded as a one-element list, so the measurement shows the
                // raw value as read, colons included.
                List<string> val = new List<string>();
                val.Add(cmdparam_read_new_value);
                Measurement.Measurement m = new Measurement.Measurement();
                m.Measures = cmdparam_reset_value;
                m.Description = "Mezzo Network Settings";
                MeasurementResult resObj = new MeasurementResult(S.ActiveSlotIndex, S.ActiveStepIndex, S.ActiveStepLoopIndex,
                                                                      S.ActiveMeasurementIndex, m, S.ActiveStep.MeasurementsDescription,
                                                                       val, new BurnInTypes.TimeStamp());
                // Appending happens before the pass/fail flag is set; the flag is then written to
                // the last entry of S.Measurements, so these two steps must stay in this order.
                S.AppendMeasurementResult(resObj);
                if (forceSet)
                {
                    // Colons are removed from the read value only: writing "ABCD" and reading
                    // "AB:CD" passes, while writing "AB:CD" and reading "AB:CD" fails because the
                    // written side keeps its colons.
                    if (cmdparam_reset_value_to_set == cmdparam_read_new_value.Replace(":", ""))
                    {
                        // The measurement is marked passed and the step returns true straight
                        // away, so the closing success message at the end of the method is not
                        // shown.
                        S.Measurements.Last().Measurement.Result = true;
                        feedback_message = "Mezzo Network Settings verified: " + cmdparam_reset_value + " = '" + cmdparam_read_new_value + "'";
                        m_ActiveSession.ActionDetail = feedback_message;
                        DisplayMessage(feedback_message);
                        UpdateDisplay();
                        return true;
                    }
                    else
                    {
                        // The mismatch message shows both the written and the read value so the
                        // operator can see which side differs.
                        S.Measurements.Last().Measurement.Result = false;
                        feedback_message = "Mezzo Network Settings error [" + cmdparam_reset_value + "]: expected [" + cmdparam_reset_value_to_set + "], found [" + cmdparam_read_new_value + "]";
                        S.ActiveStep.IRISFailureDescription = feedback_message;
                        m_ActiveSession.ActionDetail = feedback_message;
                        DisplayMessage(feedback_message);
                        UpdateDisplay();
                        return false;
                    }
                }
                else
                {
                    S.Measurements.Last().Measurement.Result = true;
                    feedback_message = "Mezzo Network Settings: read value [" + cmdparam_reset_value + "] = '" + cmdparam_read_new_value + "'";
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    UpdateDisplay();
                    return true;
                }
            }

            // Only a non-MEZZO DUT reaches this line; the MEZZO path always returns inside the
            // branch above.
            feedback_message = "Mezzo Network Settings command sent OK.";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);

            return true;
        }

        //--------------------------- MEZZO REBOOT -----------------------------
        public bool DoMezzo_Reboot(BurnInSession S)
        {
            // Sends a reboot request to the DUT after resolving its address. The command string
            // needs at least two chunks, with chunk 1 selecting Static or Dynamic addressing.
            bool res = true;
            string feedback_message = "";
            string[] commandChunks = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' });
            if(commandChunks.Length < (1 + 1))   //fixed lenght
            {
                feedback_message = "Mezzo Reboot error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = feedback_message;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);
                return false;
            }
            string cmdparam_reset_ethernet_mode = "Static";    //default
            // A missing mode chunk is rejected above, so the "Static" default never takes effect
            // here.
            cmdparam_reset_ethernet_mode = commandChunks[1];
            feedback_message = "Mezzo Reboot: enable DHCP on static IP 192.168.10.109";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);
            UpdateDisplay();

            if (S.DUT.Family == enDUTFamily.MEZZO)    //assert device is Mezzo
            {
                //try to read from batch, otherwise auto discover
                string mzoIP = "";
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        RemoteEntityPTE e = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber);
                        if (e != null)
                            mzoIP = e.IpAddress.ToString();
                        else
                            mzoIP = "";
                    }
                    else
                        mzoIP = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }
                if (mzoIP == "")
                {
                    // Here the ping is only tried when Static was requested; a Dynamic request
                    // goes straight to DHCP without touching the fixed address.
                    if (cmdparam_reset_ethernet_mode == "Static")
                    {
                        mzoIP = "192.168.10.109";
                        if (!DoPingStatic(new System.Net.IPAddress(new byte[] { 192, 168, 10, 109 })))
                        {
                            cmdparam_reset_ethernet_mode = "Dynamic";
                            feedback_message = "Mezzo Reboot: force DHCP use because ping on 192.168.10.109 is not responding!";
                            DisplayMessage(feedback_message);
                            m_ActiveSession.ActionDetail = feedback_message;
                            UpdateDisplay();
                        }
                    }
                    // The mode is checked again because a failed ping above may have switched it
                    // to Dynamic.
                    if (cmdparam_reset_ethernet_mode == "Static")
                    {
                        mzoIP = "192.168.10.109";
                    }
                    else
                    {
                        // This step waits at most 15000 ms for DHCP, a quarter of the 60000 ms
                        // used by the other steps.
                        if (!GetDUTIPfromDHCP(S, out mzoIP, false, 15000))
                        {
                            feedback_message = "Mezzo Reboot error: Garsalin DUT not found on DHCP!";
                            S.ActiveStep.IRISFailureDescription = feedback_message;
                            DisplayMessage(feedback_message);
                            m_ActiveSession.ActionDetail = feedback_message;
                            UpdateDisplay();
                            return false;
                        }
                    }
                }
                feedback_message = "Connecting to DUT on IP: " + mzoIP;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);

                PBusTransport conn = new PBusTransport(PBusMode.UDP, 8002, "MZO");
                PBusFrameReq frameReq = new PBusFrameReq();   //global cmd buffer for REQ creation
                PBusFrameResp frameResp = new PBusFrameResp(); //cmd buffer for parsing received RESP

                conn.initializeConnection(mzoIP, 8002);

                string mezzo_status = "";
                mezzo_status = "Reboot";
                // The request text "Reboot" is passed by ref to Mezzo_Reboot; only the boolean
                // result is checked afterwards.
                res &= Mezzo_Reboot(S, ref feedback_message, conn, ref frameReq, ref frameResp, ref mezzo_status);

                // Any text the helper left in feedback_message is replaced by the fixed failure
                // text.
                if (!res)
                {
                    feedback_message = "Mezzo Reboot FAIL";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }

            // Reached after a successful reboot request or for a non-MEZZO DUT.
            feedback_message = "Mezzo Reboot command sent OK.";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);

            return true;
        }


        //--------------------------- MEZZO RESET -----------------------------
        public bool DoMezzo_Reset(BurnInSession S, bool isFinalReset = false)
        {
            // Sends a reset request to the DUT. With isFinalReset true, the command string is not
            // read at all: Static mode is used, the force-DHCP message is not shown and the DHCP
            // wait uses SSH_REPLY_TIMEOUT.
            bool res = true;
            string feedback_message = "";
            string cmdparam_reset_ethernet_mode = "Static"; //default
            string[] commandChunks = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' });
            // Only a normal reset validates the command string and takes the mode from chunk 1; a
            // final reset keeps the "Static" default.
            if (!isFinalReset)
            {
                if (commandChunks.Length < (1 + 1))   //fixed lenght
                {
                    feedback_message = "Mezzo Reset error: wrong command string format: " + S.ActiveStep.CommandString;
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
                cmdparam_reset_ethernet_mode = commandChunks[1];
            }
            else
                System.Threading.Thread.Sleep(1);


            if (S.DUT.Family == enDUTFamily.MEZZO)    //assert device is Mezzo
            {
                //try to read from batch, otherwise auto discover
                string mzoIP = "";
                if (m_AmpPTECommunicationManager != null && m_AmpPTECommunicationManager.RemoteEntities.Count > 0)
                {
                    if (m_AmpPTECommunicationManager.CheckExactSerial)
                    {
                        RemoteEntityPTE e = m_AmpPTECommunicationManager.GetBySerial(S.DUT.SerialNumber);
                        if (e != null)
                            mzoIP = e.IpAddress.ToString();
                        else
                            mzoIP = "";
                    }
                    else
                        mzoIP = m_AmpPTECommunicationManager.GetFirst().IpAddress.ToString();
                }
                if (mzoIP == "")
                {
                    if (cmdparam_reset_ethernet_mode == "Static")
                    {
                        mzoIP = "192.168.10.109";
                        if (!DoPingStatic(new System.Net.IPAddress(new byte[] { 192, 168, 10, 109 })))
                        {
                            cmdparam_reset_ethernet_mode = "Dynamic";
                            // During a final reset, the switch to DHCP happens silently; only a
                            // normal reset tells the operator.
                            if(!isFinalReset)
                            {
                                feedback_message = "Mezzo Reset: force DHCP use because ping on 192.168.10.109 is not responding!";
                                DisplayMessage(feedback_message);
                                m_ActiveSession.ActionDetail = feedback_message;
                                UpdateDisplay();
                            }
                        }
                    }
                    if (cmdparam_reset_ethernet_mode == "Static")
                    {
                        mzoIP = "192.168.10.109";
                    }
                    else
                    {
                        // The DHCP wait is SSH_REPLY_TIMEOUT for a final reset and 60000 ms
                        // otherwise; the third argument here is true, while the other steps pass
                        // false.
                        if (!GetDUTIPfromDHCP(S, out mzoIP, true, isFinalReset? SSH_REPLY_TIMEOUT : 60000))
                        {
                            feedback_message = "Mezzo Reset error: Garsalin DUT not found on DHCP!";
                            S.ActiveStep.IRISFailureDescription = feedback_message;
                            DisplayMessage(feedback_message);
                            m_ActiveSession.ActionDetail = feedback_message;
                            UpdateDisplay();
                            return false;
                        }
                    }
                }

                // No "Connecting to DUT" message is shown in this step; the connection is opened
                // right after the address is resolved.
                PBusTransport conn = new PBusTransport(PBusMode.UDP, 8002, "MZO");
                PBusFrameReq frameReq = new PBusFrameReq();   //global cmd buffer for REQ creation
                PBusFrameResp frameResp = new PBusFrameResp(); //cmd buffer for parsing received RESP

                conn.initializeConnection(mzoIP, 8002);

                // Mezzo_Reset takes no extra parameters beyond the connection and frame buffers.
                res &= Mezzo_Reset(S, ref feedback_message, conn, ref frameReq, ref frameResp);

                if (!res)
                {
                    feedback_message = "Mezzo Reset FAIL";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }

            // Reached after a successful reset or for a non-MEZZO DUT.
            feedback_message = "Mezzo Reset command sent OK.";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);

            return true;
        }


        //--------------------------- MEZZO DISCOVERY -----------------------------
        public bool DoMezzo_Discovery(BurnInSession S)
        {
            // Finds DUTs by broadcasting serial, IP-address and model requests from every active
            // IPv4 Ethernet address of this PC. Each reply becomes a RemoteEntityPTE in
            // m_AmpPTECommunicationManager, which the later steps use to pick the DUT address.
            bool res = true;
            string feedback_message = "";

            List<string> cmdparam_result_serial = new List<string>();
            List<string> cmdparam_result_ipaddress = new List<string>();
            string[] commandChunks = S.ActiveStep.CommandString.Trim().Split(new char[] { '|', ',' });
            if (commandChunks.Length < (1 + 1))   //fixed lenght
            {
                feedback_message = "Mezzo Discovery error: wrong command string format: " + S.ActiveStep.CommandString;
                S.ActiveStep.IRISFailureDescription = feedback_message;
                m_ActiveSession.ActionDetail = feedback_message;
                DisplayMessage(feedback_message);
                return false;
            }
            // Only the exact text "True" turns read-only on; "true" or "TRUE" leave it off, unlike
            // the Boolean.Parse used in the tone step.
            bool cmdparam_readonly = (commandChunks[1] == "True") ? true : false;
            // In read-only mode, the step passes only if an entity with this DUT's serial is
            // found.
            string cmdparam_expectedValue = S.DUT.SerialNumber;   //only for readonly = true

            // The manager is created lazily and then emptied, so entities from earlier discoveries
            // never survive into this run.
            if (m_AmpPTECommunicationManager == null)
                m_AmpPTECommunicationManager = new AmpPTECommunicationManager();
            m_AmpPTECommunicationManager.ClearEntities();
            // This flag tells the later steps whether to match the DUT by serial or to take the
            // first entity found.
            m_AmpPTECommunicationManager.CheckExactSerial = cmdparam_readonly;

            if (S.DUT.Family == enDUTFamily.MEZZO)    //assert device is Mezzo
            {
                // Only interfaces that are up and of Ethernet type are used; Wi-Fi or virtual
                // adapters are skipped.
                List<string> interfaces = new List<string>();
                foreach (System.Net.NetworkInformation.NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    if (nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                        if (nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
                        {
                            Console.WriteLine(nic.Name);
                            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                            {
                                // IPv6 addresses are skipped, so an Ethernet interface with only
                                // IPv6 adds nothing.
                                if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    interfaces.Add(ip.Address.ToString());
                                }
                            }
                        }
                // With no usable local address there is nothing to broadcast from, so the step
                // fails without sending anything.
                if (interfaces.Count == 0)
                {
                    feedback_message = "Mezzo Discovery error: ethernet interfaces not found";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
                // Interfaces are tried one after another, each with its own broadcast transport;
                // entities from all of them collect in the same manager.
                foreach (string ifIp in interfaces)
                {
                    string remoteIP1 = "255.255.255.255";
                    // The transport is bound to this local address so the broadcast leaves through
                    // that interface.
                    PBusTransport conn = new PBusTransport(true, PBusMode.UDP, 8002, "MZO", ifIp);
                    PBusFrameReq frameReq = new PBusFrameReq();      //global cmd buffer for REQ creation
                    PBusFrameResp frameResp = new PBusFrameResp();   //cmd buffer for parsing received RESP

                    conn.initializeConnectionBroadcast(remoteIP1, 8002, ifIp);

                    PBusMezzoCmd_Serial cmdSerial = new PBusMezzoCmd_Serial();
                    PBusMezzoCmd_IPAddress cmdIpAddress = new PBusMezzoCmd_IPAddress();
                    PBusMezzoCmd_Model cmdModel = new PBusMezzoCmd_Model();
                    // Each request frame carries three queries in this order: serial, IP address,
                    // model. Replies are read back by the same positions.
                    frameReq.clearCmd();
                    frameReq.addCmd(ref cmdSerial);
                    frameReq.addCmd(ref cmdIpAddress);
                    frameReq.addCmd(ref cmdModel);

                    frameResp.clearCmd();

                    int timer = 0;
                    // Each unanswered pass adds 1 to the timer, so about 100 passes of send plus 1
                    // ms sleep are made before this interface is given up.
                    int timeout = 100;
                    // Each pass sends a broadcast, waits 1 ms and checks the replies received so
                    // far; passes repeat until a batch of replies arrives or timeout is reached.
                    do  //look for the snatch!
                    {
                        try
                        {
                            // The same broadcast request is sent again on every pass until replies
                            // arrive.
                            conn.sendFrame(ref frameReq, true);
                            Thread.Sleep(1);

                            List<List<byte>> responsesPtr = new List<List<byte>>();
                            // When this returns false, nothing has arrived yet and the timer
                            // counts one more pass.
                            if (conn.processPendingDataBroadcast(ref responsesPtr))
                            {
                                foreach (List<byte> byteResponse in responsesPtr)
                                {
                                    string serial = "";
                                    string ipAddr = "";
                                    string model = "";
                                    frameResp.clearCmd();
                                    // Each reply is decoded into the shared response buffer, which
                                    // is cleared first so commands from a previous reply do not
                                    // pile up.
                                    if (frameResp.inByteStream(byteResponse, ref frameResp, "MZO"))
                                    {
                                        // A reply must hold exactly the three answered queries;
                                        // any other count fails the whole discovery.
                                        if (frameResp.cmds().Count == 3)
                                        {
                                            // Builds one entity from the three answers, using
                                            // indices 0, 1 and 2 as in the request. It is added
                                            // only if the manager does not already hold it, so
                                            // repeated replies across passes or interfaces are not
                                            // stored twice.
                                            RemoteEntityPTE e = new RemoteEntityPTE();
                                            //get values
                                            PBusCmd inCmdSerial = new PBusCmd(); inCmdSerial = frameResp.cmds()[0];
                                            PBusMezzoCmd_Serial in_serial = new PBusMezzoCmd_Serial(ref inCmdSerial);
                                            bool dataOk = in_serial.GetData(ref serial);
                                            int serialInt = 0;
                                            // A serial that parses as an integer is stored without
                                            // leading zeros, for example "003243" becomes "3243";
                                            // a serial that does not parse is kept as read.
                                            if (Int32.TryParse(serial, out serialInt))
                                                serial = serialInt.ToString(); //Mezzo seems to change 3243 -> 00 0CAB
                                            e.Serial = serial;

                                            PBusCmd inCmdIpAddr = new PBusCmd(); inCmdIpAddr = frameResp.cmds()[1];
                                            PBusMezzoCmd_IPAddress in_ipaddress = new PBusMezzoCmd_IPAddress(ref inCmdIpAddr);
                                            dataOk &= in_ipaddress.GetData(ref ipAddr);
                                            // An unparsable IP text throws here and is handled by
                                            // the catch below, which fails the step.
                                            e.IpAddress = System.Net.IPAddress.Parse(ipAddr);

                                            PBusCmd inCmdModel = new PBusCmd(); inCmdModel = frameResp.cmds()[2];
                                            PBusMezzoCmd_Model in_model = new PBusMezzoCmd_Model(ref inCmdModel);
                                            in_model.GetData(ref model);
                                            e.Model = model;

                                            //store only one or all
                                            if (!m_AmpPTECommunicationManager.IsPresent(e))
                                                m_AmpPTECommunicationManager.AddEntity(e);
                                        }
                                        else
                                        {
                                            // One malformed reply ends the whole discovery,
                                            // including the remaining replies and interfaces; the
                                            // connection is closed first.
                                            feedback_message = "Mezzo Discovery command error on number of received response";
                                            S.ActiveStep.IRISFailureDescription = feedback_message;
                                            m_ActiveSession.ActionDetail = feedback_message;
                                            DisplayMessage(feedback_message);

                                            string sub_errorMessage = "";
                                            if (!conn.closeConnection(ref sub_errorMessage))
                                            {
                                                feedback_message = "Mezzo Discovery FAIL on closing connection: " + sub_errorMessage;
                                                m_ActiveSession.ActionDetail = feedback_message;
                                                DisplayMessage(feedback_message);
                                            }
                                            return false;
                                        }

                                        // The same text is shown for each accepted reply; only the
                                        // last one stays in ActionDetail.
                                        feedback_message = "Mezzo Discovery found on IP " + ipAddr + " Serial " + serial + " Model " + model;
                                        m_ActiveSession.ActionDetail = feedback_message;
                                        DisplayMessage(feedback_message);

                                        // Without read-only, the first good reply is enough and
                                        // the other replies of this batch are skipped. In
                                        // read-only mode, every reply in the batch is stored so
                                        // the expected serial can be found among them.
                                        if (!cmdparam_readonly)
                                            break;   //any!!!
                                    }
                                    else
                                    {
                                        feedback_message = "Mezzo Discovery command error on unpacking setFrameresp";
                                        S.ActiveStep.IRISFailureDescription = feedback_message;
                                        m_ActiveSession.ActionDetail = feedback_message;
                                        DisplayMessage(feedback_message);

                                        string sub_errorMessage = "";
                                        if (!conn.closeConnection(ref sub_errorMessage))
                                        {
                                            feedback_message = "Mezzo Discovery FAIL on closing connection: " + sub_errorMessage;
                                            m_ActiveSession.ActionDetail = feedback_message;
                                            DisplayMessage(feedback_message);
                                        }
                                        return false;
                                    }
                                }
                                // After the first batch of replies, the pass loop ends for this
                                // interface, whether or not a reply was stored.
                                break;
                            }
                            else
                                timer++;
                        }
                        catch
                        {
                            // Any exception while sending, receiving or decoding fails the step
                            // after trying to close this interface's connection.
                            feedback_message = "Mezzo DIscovery command catch error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = feedback_message;
                            m_ActiveSession.ActionDetail = feedback_message;
                            DisplayMessage(feedback_message);

                            string sub_errorMessage = "";
                            if (!conn.closeConnection(ref sub_errorMessage))
                            {
                                feedback_message = "Mezzo Discovery FAIL on closing connection: " + sub_errorMessage;
                                m_ActiveSession.ActionDetail = feedback_message;
                                DisplayMessage(feedback_message);
                            }
                            return false;
                        }
                    } while (!StopRequested && timer < timeout);

                    // A stop request ends the step as a failure before the remaining interfaces
                    // are tried.
                    if (StopRequested)
                    {
                        feedback_message = "Mezzo Discovery command error: no connection for setFrameresp";
                        S.ActiveStep.IRISFailureDescription = feedback_message;
                        m_ActiveSession.ActionDetail = feedback_message;
                        DisplayMessage(feedback_message);
                        return false;
                    }

                    string errorMessage = "";
                    // A failure to close this interface's connection fails the step and stops the
                    // loop over the interfaces.
                    if (!conn.closeConnection(ref errorMessage))
                    {
                        feedback_message = "Mezzo Discovery FAIL on closing connection: " + errorMessage;
                        S.ActiveStep.IRISFailureDescription = feedback_message;
                        m_ActiveSession.ActionDetail = feedback_message;
                        DisplayMessage(feedback_message);
                        return false;
                    }
                }
                // This check fails the step only when res has been cleared.
                if (!res)
                {
                    feedback_message = "Mezzo Discovery FAIL";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }

            //assert read only
            if (cmdparam_readonly)
            {
                // Read-only mode needs this DUT's own serial among the discovered entities;
                // finding other devices is not enough.
                if (m_AmpPTECommunicationManager.GetBySerial(cmdparam_expectedValue) == null)
                {
                    feedback_message = "Mezzo Discovery FAIL: serial NOT FOUND";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }
            else
            {
                // Without read-only, any discovered entity is enough to pass.
                if (m_AmpPTECommunicationManager.RemoteEntities.Count == 0)
                {
                    feedback_message = "Mezzo Discovery FAIL: entities NOT FOUND";
                    S.ActiveStep.IRISFailureDescription = feedback_message;
                    m_ActiveSession.ActionDetail = feedback_message;
                    DisplayMessage(feedback_message);
                    return false;
                }
            }

            // Reached after the checks above pass; the entities found stay in
            // m_AmpPTECommunicationManager for the following steps.
            feedback_message = "Mezzo Discovery command sent OK.";
            m_ActiveSession.ActionDetail = feedback_message;
            DisplayMessage(feedback_message);

            return true;
        }


  }
}
