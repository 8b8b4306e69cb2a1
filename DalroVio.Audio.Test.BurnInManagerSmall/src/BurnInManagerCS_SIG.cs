/*
 * Drives a device tagged "MZO" over PBus by sending one command at a time and polling for its
 * reply, as part of the BurnInManager partial class. Each method clears the caller's shared
 * request and response frames and adds a single command. It then repeats three steps until data
 * arrives, for at most five polls or until StopRequested is set: send the frame, wait 200 ms, call
 * processPendingData. Received bytes are read from the transport's encapsulation layer, unpacked
 * into the response frame, and the first response command is taken as the reply to the single
 * request command. Methods taking a string value treat an empty string as a read and any other
 * string as a write. Every failure writes its message to the active step's IRISFailureDescription,
 * to the session's ActionDetail and to DisplayMessage, then returns false.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;

using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.PBus;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.UtilityBoards;
using System.Collections.Generic;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /**********************
        *        MEZZO        *
        **********************/
        private bool Mezzo_Name(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string name)
        //name (OUT)
        {
            // Writes the name when name is non-empty and reads it otherwise; on a read, name is
            // replaced by the value decoded from the reply.
            PBusMezzoCmd_Name m;
            // isSet records the direction chosen here so the reply handling below knows whether to
            // decode data or only check for a NAK.
            bool isSet = true;
            //fill data command
            if (name != "")
            {
                m = new PBusMezzoCmd_Name(name);
            }
            else
            {
                m = new PBusMezzoCmd_Name();
                // Placeholder so that, until a reply is decoded, callers see "not read" rather
                // than an empty string.
                name = "not read";
                isSet = false;
            }
            // The frames are reused across calls, so both are cleared first, leaving the request
            // holding only this command and making index 0 below refer to it.
            stReq.clearCmd();
            stReq.addCmd(ref m);
            stResp.clearCmd();

            // Retry budget: i advances only when processPendingData reports nothing, so with no
            // reply at all the frame is sent five times, i reaches 5, and about one second passes
            // before the no-connection failure below.
            int maxTime = 5;
            int i = 0;
            do
            {
                try
                {
                    // The frame is re-sent on every pass, not just once, so a lost request is
                    // repeated as well as a slow reply waited for.
                    pBusTransport.sendFrame(ref stReq, false);
                    // Fixed wait giving the device time to answer before the transport's pending
                    // data is processed.
                    Thread.Sleep(200);

                    if (pBusTransport.processPendingData())
                    {
                        List<byte> list = new List<byte>();
                        // Takes the bytes the transport's encapsulation layer has collected and
                        // unpacked from the link.
                        list = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        // inByteStream parses those bytes into stResp with the "MZO" tag; a false
                        // result ends the method at once without further polls, unlike the no-data
                        // case.
                        if (stResp.inByteStream(list, ref stResp, "MZO"))
                        {
                            if (!isSet)
                            {
                                PBusCmd cmdResp = new PBusCmd();
                                // Only one command was sent, so the first response command is
                                // taken as its reply.
                                cmdResp = stResp.cmds()[0];
                                m = new PBusMezzoCmd_Name(ref cmdResp);
                                m.GetData(ref name);

                                msg = "Mezzo Name Get: " + name;
                            }
                            else
                            {
                                msg = "Mezzo Name Set: " + name;
                                // A write reply whose first command differs in size from the
                                // request's is treated as a NAK; matching size is the only
                                // acknowledgement checked, and the reply content is not compared.
                                if ((stReq.cmds()[0].size() != stResp.cmds()[0].size()))
                                {
                                    msg += " NAK reply ERROR";
                                    S.ActiveStep.IRISFailureDescription = msg;
                                    m_ActiveSession.ActionDetail = msg;
                                    DisplayMessage(msg);
                                    return false;
                                }
                            }
                            // Success path: the Get or Set message is published to the session and
                            // the display, then the loop is left.
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Name command error on unpacking setFrameresp";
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
                    // Any exception from sending, parsing or reading the command lists lands here
                    // and ends the method with no further polls.
                    msg = "Mezzo Name command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            } while (StopRequested == false && i < maxTime);
            // Reached after a break on success or after the loop runs out; i equals maxTime only
            // when all five polls found no pending data.
            if (StopRequested == true || i == maxTime)
            {
                msg = "Mezzo Name command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always a read: fwInfo is preset to "not read" and replaced with the decoded firmware
        /// information only when a reply unpacks.
        /// </summary>
        private bool Mezzo_FWInfo(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string fwInfo)
        //fwInfo (OUT)
        {
            PBusMezzoCmd_fwInfo m = new PBusMezzoCmd_fwInfo();
            //fill data command
            fwInfo = "not read";
            stReq.clearCmd();
            stReq.addCmd(ref m);
            stResp.clearCmd();

            // Same five-poll rule as Mezzo_Name: only passes with no pending data count toward the
            // limit.
            int maxTime = 5;
            int i = 0;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);

                    if (pBusTransport.processPendingData())
                    {
                        List<byte> list = new List<byte>();
                        list = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        // Unlike the write paths, no size check is made here; any reply that
                        // unpacks is decoded.
                        if (stResp.inByteStream(list, ref stResp, "MZO"))
                        {
                            PBusCmd cmdResp = new PBusCmd();
                            cmdResp = stResp.cmds()[0];
                            // Builds a command object around the received reply so GetFWInfo can
                            // decode its payload into fwInfo.
                            m = new PBusMezzoCmd_fwInfo(ref cmdResp);
                            m.GetFWInfo(ref fwInfo);

                            msg = "Mezzo FW Info Get: " + fwInfo;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            break;
                        }
                        else
                        {
                            msg = "Mezzo FW Info command error on unpacking setFrameresp";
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
                    msg = "Mezzo FW Info command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            } while (StopRequested == false && i < maxTime);
            // Five empty polls or a stop request end here with the no-connection message.
            if (StopRequested == true || i == maxTime)
            {
                msg = "Mezzo FW Info command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a reset-to-default command with no payload and checks only that the
        /// acknowledgement has the same size as the request.
        /// </summary>
        private bool Mezzo_Reset(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp)
        {
            PBusMezzoCmd_ResetDefault m = new PBusMezzoCmd_ResetDefault();
            stReq.clearCmd();
            stReq.addCmd(ref m);
            stResp.clearCmd();

            int maxTime = 5;
            int i = 0;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);

                    if (pBusTransport.processPendingData())
                    {
                        List<byte> list = new List<byte>();
                        list = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        if (stResp.inByteStream(list, ref stResp, "MZO"))
                        {
                            // A size mismatch counts as a NAK; msg is not assigned earlier in this
                            // method, so " NAK reply ERROR" is appended to whatever text msg held
                            // on entry.
                            if ((stReq.cmds()[0].size() != stResp.cmds()[0].size()))
                            {
                                msg += " NAK reply ERROR";
                                S.ActiveStep.IRISFailureDescription = msg;
                                m_ActiveSession.ActionDetail = msg;
                                DisplayMessage(msg);
                                return false;
                            }
                            // On success msg is left as passed in and nothing is displayed.
                            break;
                        }
                        else
                        {
                            msg = "Mezzo Reset command error on unpacking setFrameresp";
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
                    msg = "Mezzo Reset command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            } while (StopRequested == false && i < maxTime);
            if (StopRequested == true || i == maxTime)
            {
                msg = "Mezzo Reset command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// mode is numeric text for a write or empty for a read; a read replaces mode with the
        /// value decoded from the reply.
        /// </summary>
        private bool Mezzo_Standby(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string mode)
        {
            PBusMezzoCmd_Standby m;
            bool isSet = true;
            //fill data command
            if (mode != "")
            {
                uint temp_mode = 0;
                // TryParse leaves temp_mode at 0 when parsing fails, so "2" sends 2 while "x" or
                // "-1" sends 0, yet the Set message below still shows the original text.
                uint.TryParse(mode, out temp_mode);
                m = new PBusMezzoCmd_Standby(temp_mode);
            }
            else
            {
                m = new PBusMezzoCmd_Standby();
                mode = "not read";
                isSet = false;
            }
            stReq.clearCmd();
            stReq.addCmd(ref m);
            stResp.clearCmd();

            int maxTime = 5;
            int i = 0;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);

                    if (pBusTransport.processPendingData())
                    {
                        List<byte> list = new List<byte>();
                        list = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        // The unpack result is kept in retVal so the decode result can be combined
                        // into it.
                        bool retVal = stResp.inByteStream(list, ref stResp, "MZO");
                        if (retVal)
                        {
                            if (!isSet)
                            {
                                PBusCmd cmdResp = new PBusCmd();
                                cmdResp = stResp.cmds()[0];
                                // Wraps the first reply command so GetData can write the decoded
                                // mode text into mode.
                                m = new PBusMezzoCmd_Standby(ref cmdResp);
                                retVal &= m.GetData(ref mode);

                                msg = "Mezzo Standby Get: " + mode;
                            }
                            else
                            {
                                msg = "Mezzo Standby Set: " + mode;
                                // Same NAK rule as the name write: a size mismatch between the
                                // request's and the reply's first command fails the step.
                                if ((stReq.cmds()[0].size() != stResp.cmds()[0].size()))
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
                            msg = "Mezzo Standby command error on unpacking setFrameresp";
                            S.ActiveStep.IRISFailureDescription = msg;
                            m_ActiveSession.ActionDetail = msg;
                            DisplayMessage(msg);
                            return false;
                        }
                    }
                    // Counts only passes with no pending data; five such passes end the loop.
                    i++;
                }
                catch
                {
                    msg = "Mezzo Standby command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            } while (StopRequested == false && i < maxTime);
            if (StopRequested == true || i == maxTime)
            {
                msg = "Mezzo Standby command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same read-or-write pattern as Mezzo_Standby, applied to the automatic turn-on setting.
        /// </summary>
        private bool Mezzo_AutoTurnONEnable(BurnInSession S, ref string msg, PBusTransport pBusTransport, ref PBusFrameReq stReq, ref PBusFrameResp stResp, ref string mode)
        {
            PBusMezzoCmd_AutoTurnONEnable m;
            bool isSet = true;
            //fill data command
            if (mode != "")
            {
                uint temp_mode = 0;
                // As in Mezzo_Standby, unparsable or negative text becomes 0 while the message
                // keeps the text.
                uint.TryParse(mode, out temp_mode);
                m = new PBusMezzoCmd_AutoTurnONEnable(temp_mode);
            }
            else
            {
                m = new PBusMezzoCmd_AutoTurnONEnable();
                mode = "not read";
                isSet = false;
            }
            stReq.clearCmd();
            stReq.addCmd(ref m);
            stResp.clearCmd();

            int maxTime = 5;
            int i = 0;
            do
            {
                try
                {
                    pBusTransport.sendFrame(ref stReq, false);
                    Thread.Sleep(200);

                    if (pBusTransport.processPendingData())
                    {
                        List<byte> list = new List<byte>();
                        list = pBusTransport.m_pbusencapsulation.collectedUnpackedData;
                        stResp.clearCmd();
                        if (stResp.inByteStream(list, ref stResp, "MZO"))
                        {
                            // On a read, the reply payload is decoded into mode; on a write, the
                            // only check is the size comparison below.
                            if (!isSet)
                            {
                                PBusCmd cmdResp = new PBusCmd();
                                cmdResp = stResp.cmds()[0];
                                m = new PBusMezzoCmd_AutoTurnONEnable(ref cmdResp);
                                m.GetData(ref mode);

                                msg = "Mezzo AutoTurnONEnable Get: " + mode;
                            }
                            else
                            {
                                msg = "Mezzo AutoTurnONEnable Set: " + mode;
                                if ((stReq.cmds()[0].size() != stResp.cmds()[0].size()))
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
                            // An unpack failure ends the method immediately rather than counting
                            // as another poll.
                            msg = "Mezzo AutoTurnONEnable command error on unpacking setFrameresp";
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
                    msg = "Mezzo AutoTurnONEnable command catch error on unpacking setFrameresp";
                    S.ActiveStep.IRISFailureDescription = msg;
                    m_ActiveSession.ActionDetail = msg;
                    DisplayMessage(msg);
                    return false;
                }
            } while (StopRequested == false && i < maxTime);
            // Reached after a successful break or after five empty polls; only the latter leaves i
            // equal to 5.
            if (StopRequested == true || i == maxTime)
            {
                msg = "Mezzo AutoTurnONEnable command error: no connection for setFrameresp";
                S.ActiveStep.IRISFailureDescription = msg;
                m_ActiveSession.ActionDetail = msg;
                DisplayMessage(msg);
                return false;
            }
            return true;
        }
    }
}
