/*
 * Sends configuration and measurement commands to a Mezzo board over a PBus transport during a
 * burn-in session, and reports the outcome. Each method clears the request and response frames it
 * is given and adds one or more Mezzo commands. It then runs the same loop: send the frame, wait
 * briefly, process pending data, and parse the collected bytes as an "MZO" response. Only a
 * missing reply is retried, up to five sends, and the loop also stops once StopRequested is set. A
 * parse failure, an echo mismatch or an exception ends the method with false at once. Every
 * failure writes msg to the active step's IRISFailureDescription, the session's ActionDetail and
 * DisplayMessage.
 */
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.UtilityBoards;
using System;
using System.Collections.Generic;
using System.Threading;
using DalroVio.Audio.Test.BurnInTypes;
namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Configures pilot tone generation and the tone and load meters on the channels selected
        /// by the channels string, and returns true once the board echoes every command. The same
        /// amplitude, frequency, thresholds and alarm flags go to each selected channel. Selection
        /// is by substring: "ALL" picks every channel, and "CH1,CH3" picks CH1 and CH3. CH3 and CH4
        /// are added only when S.DUT.NumOutputs2Matrix is above 2. With "ALL" and three or more
        /// outputs the frame holds 4×10 + 4 = 44 commands, and with two outputs it holds 22.
        /// </summary>
        private bool Mezzo_ToneGenerator(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, string channels,
            bool pilotToneGenEnable, float pilotToneGenAmplitude, float pilotToneGenFrequency, float pilotToneMeterFrequency, float pilotToneMeterHiTh,
            float pilotToneMeterLoTh, bool pilotToneMeterEnableAlarm, float pilotLoadMeterFrequency, float pilotLoadMeterHILim, float pilotLoadMeterLOLim,
            bool pilotLoadMeterEnableAlarm)
        {
            // Both frames are reused across calls, so commands left over from an earlier exchange
            // must be cleared before this frame is built and before the reply is counted against
            // it.
            stReq.clearCmd();
            stResp.clearCmd();
            // Ten setup commands per channel: generator amplitude and frequency, tone meter
            // frequency with upper and lower thresholds, Z1 frequency meter with upper and lower
            // limits, and the two alarm enables, each sent as 1 or 0.
            if (channels.Contains("ALL") || channels.Contains("CH1"))
            {
                PBusMezzoCmd_MeterFloat CH1pilotToneGenAmplitude = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_PilotToneGenAmpl, pilotToneGenAmplitude);
                PBusMezzoCmd_MeterFloat CH1pilotToneGenFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_PilotToneGenFreq, pilotToneGenFrequency);
                PBusMezzoCmd_MeterFloat CH1pilotToneMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_PilotToneFreq, pilotToneMeterFrequency);
                PBusMezzoCmd_MeterFloat CH1pilotToneMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_PilotToneUpThr, pilotToneMeterHiTh);
                PBusMezzoCmd_MeterFloat CH1pilotToneMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_PilotToneLoThr, pilotToneMeterLoTh);
                PBusMezzoCmd_MeterFloat CH1pilotLoadMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_Z1FreqMeter, pilotLoadMeterFrequency);
                PBusMezzoCmd_MeterFloat CH1pilotLoadMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_Z1FreqUpThr, pilotLoadMeterHILim);
                PBusMezzoCmd_MeterFloat CH1pilotLoadMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH1_Z1FreqLoThr, pilotLoadMeterLOLim);
                PBusMezzoCmd_RW8bit CH1pilotToneMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH1_PilotToneAlarmEna,
                    pilotToneMeterEnableAlarm == true ? (byte)1 : (byte)0);
                PBusMezzoCmd_RW8bit CH1pilotLoadMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH1_Z1FreqAlarmEna,
                    pilotLoadMeterEnableAlarm == true ? (byte)1 : (byte)0);

                stReq.addCmd(ref CH1pilotToneGenAmplitude);
                stReq.addCmd(ref CH1pilotToneGenFrequency);
                stReq.addCmd(ref CH1pilotToneMeterFrequency);
                stReq.addCmd(ref CH1pilotToneMeterHiLimit);
                stReq.addCmd(ref CH1pilotToneMeterLoLimit);
                stReq.addCmd(ref CH1pilotLoadMeterFrequency);
                stReq.addCmd(ref CH1pilotLoadMeterHiLimit);
                stReq.addCmd(ref CH1pilotLoadMeterLoLimit);
                stReq.addCmd(ref CH1pilotToneMeterAlarm);
                stReq.addCmd(ref CH1pilotLoadMeterAlarm);

            }
            if (channels.Contains("ALL") || channels.Contains("CH2"))
            {
                PBusMezzoCmd_MeterFloat CH2pilotToneGenAmplitude = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneGenAmpl, pilotToneGenAmplitude);
                PBusMezzoCmd_MeterFloat CH2pilotToneGenFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneGenFreq, pilotToneGenFrequency);
                PBusMezzoCmd_MeterFloat CH2pilotToneMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneFreq, pilotToneMeterFrequency);
                PBusMezzoCmd_MeterFloat CH2pilotToneMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneUpThr, pilotToneMeterHiTh);
                PBusMezzoCmd_MeterFloat CH2pilotToneMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_PilotToneLoThr, pilotToneMeterLoTh);
                PBusMezzoCmd_MeterFloat CH2pilotLoadMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_Z1FreqMeter, pilotLoadMeterFrequency);
                PBusMezzoCmd_MeterFloat CH2pilotLoadMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_Z1FreqUpThr, pilotLoadMeterHILim);
                PBusMezzoCmd_MeterFloat CH2pilotLoadMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH2_Z1FreqLoThr, pilotLoadMeterLOLim);
                PBusMezzoCmd_RW8bit CH2pilotToneMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH2_PilotToneAlarmEna,
                    pilotToneMeterEnableAlarm == true ? (byte)1 : (byte)0);
                PBusMezzoCmd_RW8bit CH2pilotLoadMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH2_Z1FreqAlarmEna,
                    pilotLoadMeterEnableAlarm == true ? (byte)1 : (byte)0);

                stReq.addCmd(ref CH2pilotToneGenAmplitude);
                stReq.addCmd(ref CH2pilotToneGenFrequency);
                stReq.addCmd(ref CH2pilotToneMeterFrequency);
                stReq.addCmd(ref CH2pilotToneMeterHiLimit);
                stReq.addCmd(ref CH2pilotToneMeterLoLimit);
                stReq.addCmd(ref CH2pilotLoadMeterFrequency);
                stReq.addCmd(ref CH2pilotLoadMeterHiLimit);
                stReq.addCmd(ref CH2pilotLoadMeterLoLimit);
                stReq.addCmd(ref CH2pilotToneMeterAlarm);
                stReq.addCmd(ref CH2pilotLoadMeterAlarm);
            }
            if (channels.Contains("ALL") || channels.Contains("CH3"))
            {
                // Channels 3 and 4 are skipped on a device with two or fewer matrix outputs, even
                // when "ALL" or their name is given, so the frame and the expected reply shrink to
                // match.
                if (S.DUT.NumOutputs2Matrix > 2)
                {
                    PBusMezzoCmd_MeterFloat CH3pilotToneGenAmplitude = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_PilotToneGenAmpl, pilotToneGenAmplitude);
                    PBusMezzoCmd_MeterFloat CH3pilotToneGenFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_PilotToneGenFreq, pilotToneGenFrequency);
                    PBusMezzoCmd_MeterFloat CH3pilotToneMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_PilotToneFreq, pilotToneMeterFrequency);
                    PBusMezzoCmd_MeterFloat CH3pilotToneMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_PilotToneUpThr, pilotToneMeterHiTh);
                    PBusMezzoCmd_MeterFloat CH3pilotToneMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_PilotToneLoThr, pilotToneMeterLoTh);
                    PBusMezzoCmd_MeterFloat CH3pilotLoadMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_Z1FreqMeter, pilotLoadMeterFrequency);
                    PBusMezzoCmd_MeterFloat CH3pilotLoadMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_Z1FreqUpThr, pilotLoadMeterHILim);
                    PBusMezzoCmd_MeterFloat CH3pilotLoadMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH3_Z1FreqLoThr, pilotLoadMeterLOLim);
                    PBusMezzoCmd_RW8bit CH3pilotToneMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH3_PilotToneAlarmEna,
                        pilotToneMeterEnableAlarm == true ? (byte)1 : (byte)0);
                    PBusMezzoCmd_RW8bit CH3pilotLoadMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH3_Z1FreqAlarmEna,
                        pilotLoadMeterEnableAlarm == true ? (byte)1 : (byte)0);

                    stReq.addCmd(ref CH3pilotToneGenAmplitude);
                    stReq.addCmd(ref CH3pilotToneGenFrequency);
                    stReq.addCmd(ref CH3pilotToneMeterFrequency);
                    stReq.addCmd(ref CH3pilotToneMeterHiLimit);
                    stReq.addCmd(ref CH3pilotToneMeterLoLimit);
                    stReq.addCmd(ref CH3pilotLoadMeterFrequency);
                    stReq.addCmd(ref CH3pilotLoadMeterHiLimit);
                    stReq.addCmd(ref CH3pilotLoadMeterLoLimit);
                    stReq.addCmd(ref CH3pilotToneMeterAlarm);
                    stReq.addCmd(ref CH3pilotLoadMeterAlarm);
                }
            }
            if (channels.Contains("ALL") || channels.Contains("CH4"))
            {
                if (S.DUT.NumOutputs2Matrix > 2)
                {
                    PBusMezzoCmd_MeterFloat CH4pilotToneGenAmplitude = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_PilotToneGenAmpl, pilotToneGenAmplitude);
                    PBusMezzoCmd_MeterFloat CH4pilotToneGenFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_PilotToneGenFreq, pilotToneGenFrequency);
                    PBusMezzoCmd_MeterFloat CH4pilotToneMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_PilotToneFreq, pilotToneMeterFrequency);
                    PBusMezzoCmd_MeterFloat CH4pilotToneMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_PilotToneUpThr, pilotToneMeterHiTh);
                    PBusMezzoCmd_MeterFloat CH4pilotToneMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_PilotToneLoThr, pilotToneMeterLoTh);
                    PBusMezzoCmd_MeterFloat CH4pilotLoadMeterFrequency = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_Z1FreqMeter, pilotLoadMeterFrequency);
                    PBusMezzoCmd_MeterFloat CH4pilotLoadMeterHiLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_Z1FreqUpThr, pilotLoadMeterHILim);
                    PBusMezzoCmd_MeterFloat CH4pilotLoadMeterLoLimit = new PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas.CH4_Z1FreqLoThr, pilotLoadMeterLOLim);
                    PBusMezzoCmd_RW8bit CH4pilotToneMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH4_PilotToneAlarmEna,
                        pilotToneMeterEnableAlarm == true ? (byte)1 : (byte)0);
                    PBusMezzoCmd_RW8bit CH4pilotLoadMeterAlarm = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH4_Z1FreqAlarmEna,
                         pilotLoadMeterEnableAlarm == true ? (byte)1 : (byte)0);

                    stReq.addCmd(ref CH4pilotToneGenAmplitude);
                    stReq.addCmd(ref CH4pilotToneGenFrequency);
                    stReq.addCmd(ref CH4pilotToneMeterFrequency);
                    stReq.addCmd(ref CH4pilotToneMeterHiLimit);
                    stReq.addCmd(ref CH4pilotToneMeterLoLimit);
                    stReq.addCmd(ref CH4pilotLoadMeterFrequency);
                    stReq.addCmd(ref CH4pilotLoadMeterHiLimit);
                    stReq.addCmd(ref CH4pilotLoadMeterLoLimit);
                    stReq.addCmd(ref CH4pilotToneMeterAlarm);
                    stReq.addCmd(ref CH4pilotLoadMeterAlarm);
                }
            }
            // The generator enable commands are added after the setup of every channel, so within
            // the frame the tone is switched on or off only after its amplitude, frequency and
            // limits have been written. The same channel and output-count rules apply here as
            // above.
            if (channels.Contains("ALL") || channels.Contains("CH1"))
            {
                PBusMezzoCmd_RW8bit CH1pilotToneGenEnable = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH1_PilotToneGenEna,
                    pilotToneGenEnable == true ? (byte)1 : (byte)0);
                stReq.addCmd(ref CH1pilotToneGenEnable);
            }
            if (channels.Contains("ALL") || channels.Contains("CH2"))
            {
                PBusMezzoCmd_RW8bit CH2pilotToneGenEnable = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH2_PilotToneGenEna,
                    pilotToneGenEnable == true ? (byte)1 : (byte)0);
                stReq.addCmd(ref CH2pilotToneGenEnable);
            }
            if (channels.Contains("ALL") || channels.Contains("CH3"))
            {
                if (S.DUT.NumOutputs2Matrix > 2)
                {
                    PBusMezzoCmd_RW8bit CH3pilotToneGenEnable = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH3_PilotToneGenEna,
                        pilotToneGenEnable == true ? (byte)1 : (byte)0);
                    stReq.addCmd(ref CH3pilotToneGenEnable);
                }
            }
            if (channels.Contains("ALL") || channels.Contains("CH4"))
            {
                if (S.DUT.NumOutputs2Matrix > 2)
                {
                    PBusMezzoCmd_RW8bit CH4pilotToneGenEnable = new PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8.CH4_PilotToneGenEna,
                        pilotToneGenEnable == true ? (byte)1 : (byte)0);
                    stReq.addCmd(ref CH4pilotToneGenEnable);
                }
            }
            // A retry happens only when no pending data arrives; each retry resends the whole
            // frame. With a limit of 5, at most five sends are made before the method reports no
            // connection.
            int pbRetryCmd = 0;
            int pbRetryCmdMax = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    // A longer pause than the other methods use, given before looking for the
                    // reply to this frame of up to 44 commands.
                    Thread.Sleep(200);
                    // A false result means no reply was collected, so the counter is raised and
                    // the loop resends. A true result is handled once, ending the loop either way.
                    if (pBusTransport.processPendingData())
                    {
                        List<byte> col = new List<byte>();
                        col = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        // The response is cleared before parsing, so that commands from an earlier
                        // attempt do not add to the count checked below.
                        stResp.clearCmd();
                        if (stResp.inByteStream(col, ref stResp, "MZO"))
                        {
                            // Amplitude and frequency are formatted with two decimals in the
                            // invariant culture, so 1.5 and 1000 appear as "1.50" and "1000.00"
                            // whatever the machine's locale.
                            msg = "Mezzo Tone Generator " + (pilotToneGenEnable ? "Enable" : "Disable") + " " + channels + " " + pilotToneGenAmplitude.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
                                + " " + pilotToneGenFrequency.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            //verificare gli echi
                            if (stReq.cmds().Count != stResp.cmds().Count)
                            {
                                // The board is expected to echo one command for each command sent.
                                // A different count, including one caused by an unmatched channels
                                // string that sent an empty frame while the reply was not empty,
                                // fails the call.
                                msg = msg + " mismatch between number of commands and ACK received";
                                S.ActiveStep.IRISFailureDescription = msg;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return (false);
                            }
                            // Echoes are compared pairwise by position. A reply command whose size
                            // differs from the command sent is treated as a NAK.
                            for (int z = 0; z < stReq.cmds().Count; z++)
                            {
                                if ((stReq.cmds()[z].size()) != stResp.cmds()[z].size())
                                {
                                    msg = msg + " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return (false);
                                }
                            }
                            // Success is only shown, never written to IRISFailureDescription. The
                            // break leaves the loop with pbRetryCmd below the limit.
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            // A reply that arrived but could not be parsed as an "MZO" frame is
                            // not retried.
                            msg = "Mezzo Tone Generator command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return (false);
                        }

                    }
                    else pbRetryCmd++;
                }
                catch
                {
                    // Any exception from sending, processing, parsing or indexing the echoes ends
                    // the call here without a retry.
                    msg = "Mezzo Tone Generator command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return (false);
                }
            } while ((StopRequested == false) && (pbRetryCmd < pbRetryCmdMax));
            // Reached after a break as well as after the loop runs out. A StopRequested that
            // became true during an accepted exchange still produces false here.
            if ((StopRequested == true) || (pbRetryCmd == pbRetryCmdMax))
            {
                msg = "Mezzo Tone Generator command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return (false);

            }
            return (true);
        }

        /// <summary>
        /// Sets one input matrix point, routing input chIn to output chOut with the given gain, in
        /// a single-command frame. It returns true when the echo matches in size. gain is passed by
        /// reference but is only read in this method.
        /// </summary>
        private bool Mezzo_InputMatrix(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, uint chIn, uint chOut, ref float gain)
        {
            PBusMezzoCmd_InputMatrix currentMatrix = new PBusMezzoCmd_InputMatrix(gain, chIn, chOut);

            stReq.clearCmd();
            stReq.addCmd(ref currentMatrix);

            stResp.clearCmd();
            int pbRetryCmd = 0;
            int pbRetryCmdMax = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    // A short wait suits the single small command; with no data after it, the
                    // frame is resent up to five times in all.
                    System.Threading.Thread.Sleep(10);
                    if (pBusTransport.processPendingData())
                    {
                        List<byte> col = new List<byte>();
                        col = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        if (stResp.inByteStream(col, ref stResp, "MZO"))
                        {
                            // Channels are shown 1-based, so chIn 0 and chOut 1 read as "ChIn1
                            // ChOUT2". gain uses the current culture's ToString, unlike the
                            // invariant format in the tone message.
                            msg = "Mezzo Input Matrix Set: " + gain.ToString() + " ChIn" + (chIn + 1).ToString() + " ChOUT"+ (chOut + 1).ToString();
                            //verificare gli echi
                            if ((stReq.cmds()[0].size()) != stResp.cmds()[0].size())
                            {
                                msg = msg + " NAK reply ERROR";
                                S.ActiveStep.IRISFailureDescription = msg;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return (false);
                            }
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Input Matrix error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return (false);
                        }

                    }
                    else pbRetryCmd++;
                }
                catch
                {
                    msg = "Mezzo Input Matrix command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return (false);
                }
            } while ((StopRequested == false) && (pbRetryCmd < pbRetryCmdMax));
            if ((StopRequested == true) || (pbRetryCmd == pbRetryCmdMax))
            {
                msg = "Mezzo Input Matrix command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// Writes or reads one float Mezzo measurement. type must be a mezzoTypeOfMeas member name;
        /// Enum.Parse sits outside the try, so an unknown name throws to the caller. A non-empty
        /// value writes that number. An empty value reads instead, and the reading comes back
        /// through type as text.
        /// </summary>
        private bool Mezzo_GetMeasurementFloat(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string type, string value = "")
        {
            PBusMezzoCmd_MeterFloat cmd;
            mezzoTypeOfMeas t = (mezzoTypeOfMeas)Enum.Parse(typeof(mezzoTypeOfMeas), type);
            bool zz = true;
            float f = 0;
            // Write mode: NumberStyles.Any with the invariant culture accepts "1,000.5" or
            // "2.5e3". On a failed parse TryParse leaves f at 0, and 0 is what gets written.
            if (value != "")
            {
                float.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out f);
                cmd = new PBusMezzoCmd_MeterFloat(t, f);
            }
            else
            {
                // Read mode: the value-less constructor builds a request for the current reading.
                // type is replaced with "not read" before sending, so any failed exchange leaves
                // that text for the caller, and zz records that no echo check is wanted.
                cmd = new PBusMezzoCmd_MeterFloat(t);
                type = "not read";
                zz = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref cmd);

            stResp.clearCmd();
            int pbRetryCmd = 0;
            int pbRetryCmdMax = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(20);
                    if (pBusTransport.processPendingData())
                    {
                        List<byte> col = new List<byte>();
                        col = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        if (stResp.inByteStream(col, ref stResp, "MZO"))
                        {
                            // In read mode the first response command is wrapped as a float meter
                            // command to extract its value. No size check or message is made. An
                            // empty response makes the index throw, which leads to the catch.
                            if (!zz)
                            {
                                PBusCmd inCmd = new PBusCmd();
                                inCmd = stResp.cmds()[0];
                                cmd = new PBusMezzoCmd_MeterFloat(ref inCmd);
                                float valueRead = float.NaN;
                                cmd.GetData(ref valueRead);
                                // The reading is rounded to three decimals and written in the
                                // invariant culture, so 12.34567 becomes "12.346".
                                type = Math.Round(valueRead, 3).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // In write mode type still holds the enum name, so the message
                                // names the measurement that was set, not its value.
                                msg = "Mezzo Set Measurement float: " + type;
                                //verificare gli echi
                                if ((stReq.cmds()[0].size()) != stResp.cmds()[0].size())
                                {
                                    msg = msg + " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return (false);
                                }
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                            }
                            // Both modes leave the loop here after one parsed reply; the final
                            // check then decides the result.
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Get Measurement float command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return (false);
                        }

                    }
                    else pbRetryCmd++;
                }
                catch
                {
                    msg = "Mezzo Get Measurement float command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return (false);
                }
            } while ((StopRequested == false) && (pbRetryCmd < pbRetryCmdMax));
            if ((StopRequested == true) || (pbRetryCmd == pbRetryCmdMax))
            {
                msg = "Mezzo Get Measurement float command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// Writes or reads one 32-bit unsigned Mezzo value by the mezzoTypeOfUInt32 member named in
        /// type, following the same write and read modes, retry loop and failure reporting as the
        /// float version.
        /// </summary>
        private bool Mezzo_MeasurementInt32(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string type, string value = "")
        {
            PBusMezzoCmd_RW32bit cmd;
            mezzoTypeOfUInt32 t = (mezzoTypeOfUInt32)Enum.Parse(typeof(mezzoTypeOfUInt32), type);
            bool zz = true;
            uint f = 0;
            if (value != "")
            {
                // Parsed with the current culture's default integer style. A negative, fractional
                // or out-of-range text fails and writes 0.
                uint.TryParse(value, out f);
                cmd = new PBusMezzoCmd_RW32bit(t, f);
            }
            else
            {
                // As in the float version, type becomes "not read" until a reading replaces it. zz
                // false selects extraction of the value over the echo check.
                cmd = new PBusMezzoCmd_RW32bit(t);
                type = "not read";
                zz = false;
            }

            stReq.clearCmd();
            stReq.addCmd(ref cmd);

            stResp.clearCmd();
            int pbRetryCmd = 0;
            int pbRetryCmdMax = 5;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(20);
                    if (pBusTransport.processPendingData())
                    {
                        List<byte> col = new List<byte>();
                        col = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        if (stResp.inByteStream(col, ref stResp, "MZO"))
                        {
                            // The first reply command is wrapped as a 32-bit command and its value
                            // is returned in type as decimal text, such as "4096".
                            if (!zz)
                            {
                                PBusCmd inCmd = new PBusCmd();
                                inCmd = stResp.cmds()[0];
                                cmd = new PBusMezzoCmd_RW32bit(ref inCmd);
                                uint valueRead = 0;
                                cmd.GetData(ref valueRead);
                                type = valueRead.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                msg = "Mezzo RW32bit: " + type;
                                //verificare gli echi
                                if ((stReq.cmds()[0].size()) != stResp.cmds()[0].size())
                                {
                                    msg = msg + " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return (false);
                                }
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                            }
                            break;
                        }
                        else
                        {
                            msg = "Mezzo RW32bit command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return (false);
                        }

                    }
                    else pbRetryCmd++;
                }
                catch
                {
                    msg = "Mezzo RW32bit command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return (false);
                }
            } while ((StopRequested == false) && (pbRetryCmd < pbRetryCmdMax));
            // As in the other methods, a stop request or five sends without a reply gives false,
            // and the loop is also left this way when a stop was requested after a reply had been
            // accepted.
            if ((StopRequested == true) || (pbRetryCmd == pbRetryCmdMax))
            {
                msg = "Mezzo RW32bit command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return (false);
            }
            return (true);
        }

    }
}
