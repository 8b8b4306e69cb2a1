/*
 * Runs one step of a burn-in session's test plan and turns its outcome into a pass/fail value.
 * DoTestPlanStep2 dispatches on the step's operation string to device routines, retries some of
 * them, and passes each result through ProcessStepOperationResult. That method decides whether a
 * failure halts the run and records an IRIS message through InsertIRISmessage. The shared
 * m_StopRequested flag is cleared at the start of a step and set by DoExecuteDelay; each wait and
 * retry checks it so a stop ends the step early. Smaller helpers count subpart serials from
 * per-barcode test plan files, ping the DUT, and wait while keeping the Windows Forms UI
 * responsive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.Measurement;
using System.Net.Sockets;
using System.IO;
using System.Security.Principal;
using System.Threading;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.PBus;
namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Returns true when the step passed, or when it failed but is allowed to continue because
        /// HaltOnFail is off. Returns false when a halting failure occurs, when a stop is
        /// requested, or in a few early-exit cases. Progress text goes to S.StepDescription and
        /// UpdateDisplay. Detailed messages go to m_ActiveSession.ActionDetail, so the caller must
        /// have m_ActiveSession set for these messages to appear.
        /// </summary>
        public bool DoTestPlanStep2(BurnInSession S)
        {
            bool pass;
            pass = true;
            // A stop left over from an earlier step is cleared here, so only a stop requested
            // during this step ends it.
            m_StopRequested = false;
            string sError = "";
            // A missing or disabled step counts as a pass and returns before the execution event
            // is raised or anything is displayed.
            if (S.ActiveStep == null)
            {
                return pass;
            }
            if (!S.ActiveStep.Enabled)
            {
                return pass;
            }
            if (this.OnSessionExecutionEvent != null)
                this.OnSessionExecutionEvent(this, new SessionExecutionEventArgs(S));
            // While paused, the loop polls every 50 ms and pumps Windows messages so the UI can
            // clear m_Paused or request a stop. A stop during the pause fails the step.
            if (m_Paused)
            {
                S.StepDescription = "PAUSED";
                UpdateDisplay();
                while (m_Paused && !m_StopRequested)
                {
                    System.Threading.Thread.Sleep(50);
                    System.Windows.Forms.Application.DoEvents();
                }
                if (m_StopRequested)
                    return false;
                // In a debug session, leaving the pause after the debug run has ended also ends
                // the step with false.
                if (m_DebugSession && !m_DebugBurnInRunning)
                    return false;
            }


            // Progress is shown as one-based step number over step count. For example,
            // ActiveStepIndex 2 in a slot with 10 steps shows "3/10".
            S.StepDescription = (S.ActiveStepIndex + 1).ToString() + "/" + S.ActiveSlot.TestPlanSteps.Count.ToString();
            UpdateDisplay();
            // With step skipping enabled, or with no DUT attached, the operation is not run. The
            // else branch only shows "SKIP STEP" for two seconds, and pass stays true.
            if (!m_SkipSteps && S.DUT != null)
            {
                switch (S.ActiveStep.StepOperation)
                {
                    
                    // OP_TEST_FUNCTION and OP_DELAY run nothing here. They still go through the
                    // step's trailing DelaySec wait below.
                    case "OP_TEST_FUNCTION":
                        break;
                    // Most single-call operations follow the same pattern: run once, then let
                    // ProcessStepOperationResult turn a failure into halt or continue. After a
                    // break, the trailing delay still runs.
                    case "OP_MZO_FW_UPDATE":
                        pass = DoMezzo_FirmwareUpdate(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_RESET":
                        pass = DoMezzo_Reset(S, false);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_DISCOVERY":
                        pass = DoMezzo_Discovery(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_NET_CHECK":
                        
                        // The network check gets exactly one retry, after a one-second pause, and
                        // the first failure is reported to the operator.
                        pass = DoMEZZO_NetworkCheck(S);
                        if (!pass)
                        {
                            Thread.Sleep(1000);
                            sError = "First trial failed";
                            m_ActiveSession.ActionDetail = sError;
                            DisplayMessage(sError);
                            pass = DoMEZZO_NetworkCheck(S);
                        }
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_NET_CONFIG":
                        pass = DoMezzo_NetworkSettings(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_PROG_BOARD":
                        pass = DoMezzoProgBoardSet(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_SELFBOARD":
                        pass = DoMezzoSelfBoardSet(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_FAN_TEST":
                        pass = DoMEZZO_FanTest(S, false);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_JLINK_PROG":
                        pass = DoMEZZO_JLinkProgram(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_SECURING":
                        pass = DoMEZZO_Securing(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_SETVALUE":
                        pass = DoMezzo_SetValue(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_CHECKVALUE":
                        pass = DoMezzo_GetValue(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MZO_REBOOT":
                        pass = DoMezzo_Reboot(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                        
                    case "OP_MZO_SET_IMP":
                        pass = DoMEZZO_SetImpedance(S);
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    // Only the Merlino family runs a tone generator routine. The listed DMZ
                    // families skip it with pass unchanged. Any other family returns false at
                    // once, with no IntermediateFAIL flag, IRIS message or trailing delay.
                    case "OP_TONEGENERATOR":
                        switch (S.DUT.Family)
                        {
                            case enDUTFamily.Merlino:
                                pass = DoMezzo_ToneGenerator(S);
                                break;
                            case enDUTFamily.DMZ_LibrettoII:
                            case enDUTFamily.DMZ_LibrettoIII:
                            case enDUTFamily.DMZ_Gazebo:
                            case enDUTFamily.DMZ_Vienna2:
                            case enDUTFamily.DMZ_Sophia:
                                break;
                            default: return false;

                        }
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "OP_MEAS_CALC":
                        pass = DoMeasurementCalc(S);
                        pass = ProcessStepOperationResult(S, pass);
                        // When the result is a halting failure, this case returns directly, so the
                        // trailing DelaySec wait is skipped. Cases that only break still wait
                        // before returning.
                        if (!pass)
                            return false;

                        break;
                         
                    case "OP_DANTE_NAME":
                        {
                            // Naming is tried up to three times, with a one-second pause and a
                            // message before each retry. Only the last attempt's result is
                            // processed.
                            pass = DoDanteName(S, false);
                            if (!pass)
                            {
                                Thread.Sleep(1000);
                                sError = "Dante Name First trial failed";
                                m_ActiveSession.ActionDetail = sError;
                                DisplayMessage(sError);
                                pass = DoDanteName(S, false);
                                if (!pass)
                                {
                                    Thread.Sleep(1000);
                                    sError = "Dante Name Second trial failed";
                                    m_ActiveSession.ActionDetail = sError;
                                    DisplayMessage(sError);
                                    pass = DoDanteName(S, false);
                                }
                            }
                            pass = ProcessStepOperationResult(S, pass);
                            if (!pass)
                                return false;
                        }
                        break;
                    case "OP_INPUT_MATRIX":
                        {
                            // CommandString must split on '|' into exactly two parts, the first
                            // containing OP_INPUT_MATRIX. Otherwise nothing runs and pass stays
                            // true. For non-Merlino DUTs the failure text is also stored as the
                            // IRIS failure description.
                            string[] responseSplitted = S.ActiveStep.CommandString.Split('|');//{OP_INPUT_MATRIX | FIELDNAME=XXX}
                            if (responseSplitted != null && responseSplitted.Count() == 2 && responseSplitted[0].Contains("OP_INPUT_MATRIX"))
                            {
                                if (S.DUT.Family == enDUTFamily.Merlino)
                                {
                                    pass &= DoMezzo_InputMatrix(S);
                                }
                                else
                                {
                                    sError = "Input matrix not available on DUT Family " + S.DUT.Family.ToString();
                                    S.ActiveStep.IRISFailureDescription =sError;
                                    m_ActiveSession.ActionDetail = sError;
                                    DisplayMessage(sError);
                                    pass = false;
                                }
                            }
                        }
                        pass = ProcessStepOperationResult(S, pass);
                        break;
                    case "DANTE_ROUTING":
                        {
                           
                            // Routing uses the same three-attempt pattern as naming, and a halting
                            // failure returns without the trailing delay.
                            pass = DoDanteRouting(S);
                            if (!pass)
                            {
                                Thread.Sleep(1000);
                                sError = "First trial failed";
                                m_ActiveSession.ActionDetail = sError;
                                DisplayMessage(sError);
                                pass = DoDanteRouting(S);
                                if (!pass)
                                {
                                    Thread.Sleep(1000);
                                    sError = "Second trial failed";
                                    m_ActiveSession.ActionDetail = sError;
                                    DisplayMessage(sError);
                                    pass = DoDanteRouting(S);
                                }
                            }
                            pass = ProcessStepOperationResult(S, pass);
                            if (!pass)
                                return false;
                        }
                        break;
                    case "OP_SUBPARTSINTRUMENTS":
                        {
                            pass = DoGetBoxedSerialsInstruments(S);
                            pass = ProcessStepOperationResult(S, pass);
                            if (!pass)
                                return false;
                        }
                        break;
                    case "DANTE_PROG":
                        {
                            // Programming gets up to three attempts, each with timeout
                            // DANTE_PROG_TIMEOUTMS. Before each retry, every running process whose
                            // name contains either of the two listed names is killed. Kill
                            // exceptions are swallowed, so a process that already exited does not
                            // abort the retry.
                            pass = DoDanteProgramming(S, DANTE_PROG_TIMEOUTMS);
                            if (!pass)
                            {
                                foreach (var process in Process.GetProcesses())
                                {
                                    if (process.ProcessName.Contains("conmon_audinate_controller") || process.ProcessName.Contains("conmon_audinate_listener"))
                                    {
                                        try
                                        {
                                            process.Kill();
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                Thread.Sleep(1000);
                                sError = "First trial failed";
                                m_ActiveSession.ActionDetail = sError;
                                DisplayMessage(sError);
                                pass = DoDanteProgramming(S, DANTE_PROG_TIMEOUTMS);
                                if (!pass)
                                {
                                    foreach (var process in Process.GetProcesses())
                                    {
                                        if (process.ProcessName.Contains("conmon_audinate_controller") || process.ProcessName.Contains("conmon_audinate_listener"))
                                        {
                                            try
                                            {
                                                process.Kill();
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                    Thread.Sleep(1000);
                                    sError = "Second trial failed";
                                    m_ActiveSession.ActionDetail = sError;
                                    DisplayMessage(sError);
                                    pass = DoDanteProgramming(S, DANTE_PROG_TIMEOUTMS);
                                }
                            }
                            // Success breaks to the trailing delay. A halting failure kills the
                            // same two helper processes once more and returns false, so control
                            // never falls through into OP_DELAY.
                            pass = ProcessStepOperationResult(S, pass);
                            if (pass)
                            {
                                break;
                            }
                            else
                            {
                                foreach (var process in Process.GetProcesses())
                                {
                                    if (process.ProcessName.Contains("conmon_audinate_controller"))
                                    {
                                        try
                                        {
                                            process.Kill();
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    if (process.ProcessName.Contains("conmon_audinate_listener"))
                                    {
                                        try
                                        {
                                            process.Kill();
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }

                                return false;
                            }
                        }
                        
                    case "OP_DELAY":
                        break;
                    case "OP_MEASUREMENTS":
                        {
                            // A positive RepeatNum runs the measurement list that many times. Zero
                            // or a negative value switches to the time-limited loop in the else
                            // branch.
                            if (S.ActiveStep.RepeatNum > 0)
                            {
                                //enter measurements loop

                                for (int iStepLoop = 1; iStepLoop <= S.ActiveStep.RepeatNum; iStepLoop++)
                                {
                                    S.ActiveStepLoopIndex = iStepLoop;
                                    S.StepDescription = (S.ActiveStepIndex + 1).ToString() + "/" + S.ActiveSlot.TestPlanSteps.Count.ToString() + " (" + iStepLoop.ToString() + "/" + S.ActiveStep.RepeatNum + ")";
                                    UpdateDisplay();
                                    // The repeat interval is waited before every round, including
                                    // the first. DoExecuteDelay returns true only when a stop was
                                    // requested.
                                    m_StopRequested = DoExecuteDelay(S.ActiveStep.RepeatIntervalSec, true);
                                    if (m_StopRequested)
                                        return false;


                                    // ActiveMeasurementIndex counts only enabled measurements and
                                    // feeds the IRIS TestplanReference. Disabled ones do not
                                    // advance it.
                                    S.ActiveMeasurementIndex = 0;
                                    logs_response_matrix_synchronized = false;
                                    //execute measurements
                                    foreach (DalroVio.Audio.Test.Measurement.Measurement M in S.ActiveStep.Measurements)
                                    {
                                        bool passM = true;
                                        if (M.Enabled)
                                        {
                                            try
                                            {
                                                // Each enabled measurement gets up to five attempts
                                                // one second apart. Before every retry, a system
                                                // failure or stop request ends the whole step with
                                                // false.
                                                passM = DoMeasurement(S, M);
                                                if (!passM)
                                                {
                                                    if (m_SystemFAIL || StopRequested)
                                                        return false;
                                                    //if fails once try other trials
                                                    Thread.Sleep(1000);
                                                    passM = DoMeasurement(S, M);

                                                }
                                                if (!passM)
                                                {
                                                    if (m_SystemFAIL || StopRequested)
                                                        return false;
                                                    //if fails once try other trials
                                                    Thread.Sleep(1000);
                                                    passM = DoMeasurement(S, M);

                                                }
                                                if (!passM)
                                                {
                                                    if (m_SystemFAIL || StopRequested)
                                                        return false;
                                                    //if fails once try other trials
                                                    Thread.Sleep(1000);
                                                    passM = DoMeasurement(S, M);

                                                }
                                                if (!passM)
                                                {
                                                    if (m_SystemFAIL || StopRequested)
                                                        return false;
                                                    //if fails once try other trials
                                                    Thread.Sleep(1000);
                                                    passM = DoMeasurement(S, M);

                                                }
                                                if (!passM)
                                                {
                                                    if (m_SystemFAIL || StopRequested)
                                                        return false;
                                                    //if fails once try other trials
                                                    Thread.Sleep(1000);
                                                    passM = DoMeasurement(S, M);

                                                }
                                                // A failure is passed to ProcessStepOperationResult
                                                // only while pass is still true. If HaltOnFail is
                                                // off, that turns the failure back into true and
                                                // pass stays true. Once pass is false, later
                                                // failures are only ANDed in, without further IRIS
                                                // messages.
                                                if (!passM && pass)
                                                {
                                                    passM = ProcessStepOperationResult(S, passM);
                                                }
                                                pass &= passM;

                                            }
                                            catch (Exception ex)
                                            {
                                                // An exception marks the step failed and reports its
                                                // message, but the index still advances and the
                                                // remaining measurements of the round still run.
                                                pass = false;
                                                DisplayMessage("Measurement error: " + ex.Message);
                                            }
                                            S.ActiveMeasurementIndex++;
                                        }
                                    }

                                    logs_response_matrix_synchronized = false;
                                    
                                    // The measurements inside a round always run to the end, but a
                                    // failed round stops further repetitions.
                                    if (!pass)
                                        break;
                                }
                            }
                            else
                            {

                                //enter measurements loop for a certain amount of time
                                DateTime LoopExitTime = DateTime.Now.AddSeconds(-S.ActiveStep.RepeatNum);
                                // In time mode, LoopExitTime lies -RepeatNum seconds ahead. For
                                // example, RepeatNum -600 runs rounds for about 600 seconds, while
                                // RepeatNum 0 puts the exit time at now, so no round runs.
                                int iStepLoop = 0;
                                while (DateTime.Now < LoopExitTime && !StopRequested)
                                {
                                    iStepLoop++;
                                    S.ActiveStepLoopIndex = iStepLoop;
                                    // The description shows round number and total duration. For
                                    // example, step 3 of 10 in its second round of a 600 s loop
                                    // shows "3/10 (loop 2, 600s)".
                                    S.StepDescription = (S.ActiveStepIndex + 1).ToString() + "/" + S.ActiveSlot.TestPlanSteps.Count.ToString() + " (loop " + iStepLoop.ToString() + ", " + (-S.ActiveStep.RepeatNum).ToString() + "s)";
                                    UpdateDisplay();
                                    S.ActiveMeasurementIndex = 0;
                                    logs_response_matrix_synchronized = false;
                                    // Execute measurement loop

                                    foreach (DalroVio.Audio.Test.Measurement.Measurement M in S.ActiveStep.Measurements)
                                    {
                                        if (M.Enabled)
                                        {
                                            try
                                            {
                                                // Here each measurement gets up to three attempts.
                                                // Only the first retry checks m_SystemFAIL, and pass
                                                // is overwritten by each measurement rather than
                                                // ANDed.
                                                pass = DoMeasurement(S, M);
                                                if (!pass)
                                                {
                                                    if (m_SystemFAIL)
                                                        return false;
                                                    //if fails once try another 
                                                    Thread.Sleep(1000);
                                                    pass = DoMeasurement(S, M);
                                                }
                                                if (!pass)
                                                {
                                                    Thread.Sleep(1000); //sometimes if the link sends error due to not sending data on time, we wait a second and resend
                                                    pass = DoMeasurement(S, M);
                                                }

                                                // Every measurement result is processed on its own.
                                                // A halting failure breaks out of the measurement
                                                // list and, below, out of the timed loop.
                                                pass = ProcessStepOperationResult(S, pass);
                                                if (!pass)
                                                    break;

                                            }
                                            catch (Exception ex)
                                            {
                                                pass = false;
                                                DisplayMessage("Measurement error: " + ex.Message);
                                            }
                                            S.ActiveMeasurementIndex++;
                                        }
                                    }

                                    logs_response_matrix_synchronized = false;
                                   
                                    if (!pass)
                                        break;
                                    if (m_StopRequested)
                                        return false;

                                    // The next round is started only if a full RepeatIntervalSec
                                    // still fits before LoopExitTime. For example, with 30 s
                                    // interval and 20 s left, the loop instead idles the remaining
                                    // 20 s below and ends.
                                    if (DateTime.Now.AddSeconds(S.ActiveStep.RepeatIntervalSec) <= LoopExitTime)
                                    {
                                        m_StopRequested = DoExecuteDelay(S.ActiveStep.RepeatIntervalSec, true);
                                        if (m_StopRequested)
                                            return false;
                                        continue;
                                    }
                                    // Idling polls every 200 ms with message pumping until the
                                    // exit time or a stop. The outer while condition then ends the
                                    // loop.
                                    while (DateTime.Now < LoopExitTime && !StopRequested)
                                    {
                                        Thread.Sleep(200);
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }
                            }
                            // Loop and measurement indexes are reset so later IRIS references from
                            // this session do not carry this step's last position.
                            S.ActiveStepLoopIndex = 0;
                            S.ActiveMeasurementIndex = 0;
                        }
                        UpdateDisplay();
                        break;
                    default:
                        {
                            // An unknown operation is only reported. pass stays true, and the
                            // trailing delay still runs.
                            DisplayMessage("UNKNOWN OPERATION, code " + S.ActiveStep.StepOperation.ToString());

                        }
                        break;
                }
                // After the operation, a pending stop fails the step. Otherwise the step's
                // DelaySec is waited, and a stop during that wait also fails the step.
                if (m_StopRequested)
                    return false;
                m_StopRequested = DoExecuteDelay(S.ActiveStep.DelaySec, true);
                if (m_StopRequested)
                    return false;
            }
            else
            {
                S.StepDescription = "SKIP STEP";
                UpdateDisplay();
                Thread.Sleep(2000);
                S.StepDescription = "";
                UpdateDisplay();
            }
            // The step text is cleared only while the session is still Running, so a final status
            // text such as a failure stays visible.
            if (S.Status == enSessionStatus.Running)
            {
                S.StepDescription = "";
                UpdateDisplay();
            }
            return pass;
            
        }
      
        /// <summary>
        /// Cleanup for a failed or stopped run. For Merlino DUTs it runs the fan test and reset
        /// routines with their second argument true and ANDs both results. It then clears entities
        /// of m_AmpPTECommunicationManager when one exists. S.DUT must not be null here.
        /// </summary>
        public bool DoTestPlanFailorStop(BurnInSession S)
        {
            bool pass = true;
            if (S.DUT.Family == enDUTFamily.Merlino)
            {
                pass &= DoMEZZO_FanTest(S, true);
                pass &= DoMezzo_Reset(S, true);
            }
            if (m_AmpPTECommunicationManager!=null)
            {
                m_AmpPTECommunicationManager.ClearEntities();
            }
            return pass;
        }

        /// <summary>
        /// Maps an operation result to continue or stop. True passes straight through. False sets
        /// IntermediateFAIL, and the result becomes the opposite of HaltOnFail, so a failing step
        /// without HaltOnFail returns true and the plan continues.
        /// </summary>
        public bool ProcessStepOperationResult(BurnInSession S, bool pass)
        {
            if (pass)
            {
                return pass;
            }
            S.IntermediateFAIL = true;

            // With m_blockOnFail set, a modal box blocks this thread until the operator presses
            // OK.
            if(m_blockOnFail)
              MessageBox.Show("FAIL happened on DUT! Test will be stopped after press OK", "FAIL on test"+S.ActiveStep.Description);

            // A pending stop keeps the result false and skips the IRIS message.
            if (m_StopRequested)
            {
                return pass;
            }
            // The IRIS message is recorded only after the halt/continue decision and only when the
            // step enables IRIS codes.
            pass = !S.ActiveStep.HaltOnFail;
            if (S.ActiveStep.GenerateIRISCodes)
            {
                InsertIRISmessage(S);
            }
            return pass; //if true, continue with the loop
        }
        /// <summary>
        /// Builds one IRIS message from the active step's IRIS fields and the session's current
        /// slot, step, loop and measurement indexes, then appends it to the session's list. Being
        /// static, it reads only S and the static m_FailsCode table.
        /// </summary>
        public static void InsertIRISmessage(BurnInSession S)
        {
            //create IRIS message
            IRISSessionMessage m = new IRISSessionMessage();
            m.TimeStamp = new TimeStamp(DateTime.Now);
            // The reference uses the loop and measurement indexes as they stand when the failure
            // is processed, so they point at the failing round and measurement.
            m.TestplanReference = new TestplanReference(S.ActiveSlotIndex, S.ActiveStepIndex, S.ActiveStepLoopIndex, S.ActiveMeasurementIndex);
            m.ActivityCode = S.ActiveStep.IRISActivityCode;
            m.ActivityDescription = S.ActiveStep.IRISActivityDescription;
            m.AreaCode = S.ActiveStep.IRISAreaCode;
            m.AreaDescription = S.ActiveStep.IRISAreaDescription;
            m.ChannelsCode = S.ActiveStep.IRISChannelsCode;
            m.ChannelsDescription = S.ActiveStep.IRISChannelsDescription;
            m.ConditionsCode = S.ActiveStep.IRISConditionsCode;
            m.ConditionsDescription = S.ActiveStep.IRISConditionsDescription;
            m.SymptomsCode = S.ActiveStep.IRISSymptomsCode;
            m.SymptomsDescription = S.ActiveStep.IRISSymptomsDescription;
            m.Notes = S.ActiveStep.IRISNotes;
            // Without a failure description, the text falls back to "UNDEFINED FAIL ON " plus the
            // step's CommandString.
            if (S.ActiveStep.IRISFailureDescription == null || S.ActiveStep.IRISFailureDescription == "")
                m.FailureDescription = "UNDEFINED FAIL ON " + S.ActiveStep.CommandString.ToString();
            else
            {
                m.FailureDescription = S.ActiveStep.IRISFailureDescription.Trim('\t');
                string ircode = "";
                // m_FailsCode is used only when it holds exactly two parallel lists. The first
                // list holds substrings to look for in the failure description, and the second
                // list holds codes. The first matching substring's index selects the code, which
                // is prefixed as "code - description". With no match, the text stays unprefixed.
                if (m_FailsCode != null && m_FailsCode.Count == 2)
                {
                    int i = m_FailsCode[0].FindIndex(t => S.ActiveStep.IRISFailureDescription.Contains(t));
                    if (i >= 0)
                    {
                        ircode = m_FailsCode[1][i];
                        m.FailureDescription = ircode+ " - " + m.FailureDescription;
                    }
                }

            }
            // The description is cut to its first 255 characters, so a long text loses its tail,
            // including when a code prefix pushed it over the limit.
            if (m.FailureDescription.Length>255)
                m.FailureDescription = m.FailureDescription.Substring(0,255);
            // With no message list on the session, the message is built but discarded.
            if (S.IRISSessionMessages != null)
                S.IRISSessionMessages.Add(m);

        }

        /// <summary>
        /// Loads the test plan file named by TestPlanPath plus the barcode plus ".xml" and returns
        /// how many subpart serials its DUT lists. Returns 0 after showing an error box when the
        /// file is missing, and returns 0 silently when LoadXML gives null.
        /// </summary>
        public int GetSMCNumSerials(string DUTBarcode)
        {
            string SFilename = TestPlanPath + DUTBarcode + ".xml";
            if (File.Exists(SFilename))
            {
                TestPlan T = TestPlan.LoadXML(SFilename);
                if (T != null)
                {
                    return T.DUT.SubpartSerials.Count;
                }
            }
            else
            {
                MessageBox.Show("PTEManager error: unable to find TestPlan ["+SFilename+"]!");
            }
            return 0;
        }
        /// <summary>
        /// Same lookup as GetSMCNumSerials, but also hands out the serial list through BoardName.
        /// On any failure BoardName is a new empty list, so callers never receive null.
        /// </summary>
        public int GetPFBoxingNumSerials(string DUTBarcode, out List<string> BoardName)
        {
            string SFilename = TestPlanPath + DUTBarcode + ".xml";
            if (File.Exists(SFilename))
            {
                TestPlan T = TestPlan.LoadXML(SFilename);
                if (T != null)
                {
                    // BoardName refers to the loaded plan's own list object, so changes made by
                    // the caller affect that list.
                    BoardName = T.DUT.SubpartSerials;
                    return T.DUT.SubpartSerials.Count;
                }
            }
            else
            {
                MessageBox.Show("PTEManager error: unable to find TestPlan [" + SFilename + "]!");
            }
            BoardName = new List<string>();
            return 0;
        }
    



        #region "FUNCTIONS"


        /// <summary>
        /// These power helpers report success without doing anything.
        /// </summary>
        private bool DoDeactivatePowerSupplyForSlot(BurnInSession S)
        {
            return true;
        }

        private bool DoForcePowerOFF(BurnInSession S)
        {
            return true;
        }


        private bool DoForceAllPSUGenOutputOFF(BurnInSession S)
        {
            return true;
        }




        /// <summary>
        /// Shows "Connect VAC_NONE" unless the session has already failed, then waits
        /// m_DelayPowerDeactivate seconds without refreshing the display. Returns false only when a
        /// stop is requested during the wait.
        /// </summary>
        private bool DoDeactivatePowerSupplyForStep(BurnInSession S)
        {
            bool pass = true;

            if (m_ActiveSession.Status != enSessionStatus.FAIL)
            {
                m_ActiveSession.ActionDetail = "Connect VAC_NONE";
                UpdateDisplay();
            }
            m_StopRequested = DoExecuteDelay(m_DelayPowerDeactivate, false);
            if (m_StopRequested)
                pass = false;

            return pass;
        }
       
        /// <summary>
        /// Pings the DUT a configurable number of times. One lost reply is tolerated, and a second
        /// lost reply fails the check. Address lookup, address parsing or ping exceptions return
        /// false at once with an IRIS failure description set.
        /// </summary>
        private bool DoPingSingleDUTNoCommMan(BurnInSession S)
        {
            string sactiondetail = "PING DUT";
            m_ActiveSession.ActionDetail = sactiondetail;
            DisplayMessage(sactiondetail);

            // CommandString is split on '|' and ','. The second field, with "COUNT=" removed,
            // gives the repetition count. For example, "OP_PING|COUNT=5" gives 5. A missing or
            // unparsable field leaves the count at 1.
            string[] stmp = S.ActiveStep.CommandString.Split(new char[] { '|', ',' });
            int icnt = 1;
            if (stmp.Length > 1)
            {
                if (!int.TryParse(stmp[1].Replace("COUNT=", ""), out icnt))
                    icnt = 1;
            }
            Ping pingSender = new Ping();
            PingOptions options = new PingOptions();

            // Use the default Ttl value which is 128,
            // but change the fragmentation behavior.
            options.DontFragment = true;
            // Create a buffer of 32 bytes of data to be transmitted.
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            PingReply reply;
            IPAddress remoteIP = null;
            try
            {
                string IPfound_ = "";
                // The returned address text must be four dotted decimal octets. Anything else,
                // including an empty result, throws in byte.Parse or at an array index and lands
                // in the catch below.
                GetDUTIPfromDHCP(S, out IPfound_, false, 60000);
                string[] IParray_ = IPfound_.Split('.');

                remoteIP = new IPAddress(new byte[] { byte.Parse(IParray_[0]), byte.Parse(IParray_[1]), byte.Parse(IParray_[2]), byte.Parse(IParray_[3]) });
                Thread.Sleep(1000);
            }
            catch
            {
                sactiondetail = "Entity error, unable to retrieve Entity IP Address!";
                m_ActiveSession.ActiveStep.IRISFailureDescription = sactiondetail;
                m_ActiveSession.ActionDetail = sactiondetail;
                DisplayMessage(sactiondetail);

                return false;
            }

            // FailsCount counts lost replies. DoubleFail ensures the count is doubled at most
            // once.
            int FailsCount = 0;
            bool DoubleFail = false;
            bool pass = true;
            for (int i = 0; i < icnt; i++)
            {
                try
                {
                    reply = pingSender.Send(remoteIP);
                    if (reply.Status == IPStatus.Success)
                    {
                        sactiondetail = "PING OK! RoundTrip time: " + reply.RoundtripTime.ToString();
                        pass &= true;
                    }
                    else
                    {
                        sactiondetail = "PING error [" + reply.Status.ToString() + "], no answer from device on repetition  " + (i + 1).ToString() + "!";
                        m_ActiveSession.ActionDetail = sactiondetail;
                        DisplayMessage(sactiondetail);
                        // The second lost reply fails the check and doubles the remaining plan
                        // once. For example, with count 3 and failures on pings 1 and 2, count
                        // becomes 6, so four more pings follow. Later successes do not restore
                        // pass.
                        if (FailsCount > 0)
                        {
                            if (!DoubleFail)
                            {
                                //add another count
                                icnt *= 2;
                                DoubleFail = true;
                            }
                            pass = false;
                            sactiondetail = "PING error [" + reply.Status.ToString() + "], second fail occurred on ping count " + (i + 1).ToString() + "!";
                            m_ActiveSession.ActiveStep.IRISFailureDescription = sactiondetail;
                            m_ActiveSession.ActionDetail = sactiondetail;
                            DisplayMessage(sactiondetail);
                        }
                        FailsCount++;
                    }
                    // Pings are spaced 400 ms apart while the UI keeps processing messages.
                    Thread.Sleep(400);
                    System.Windows.Forms.Application.DoEvents();
                }
                catch
                {
                    // An exception from Send fails the check immediately, without trying the
                    // remaining pings.
                    sactiondetail = "PING error, unable to perform operation on repetition " + (i + 1).ToString() + "!";
                    m_ActiveSession.ActiveStep.IRISFailureDescription = sactiondetail;
                    m_ActiveSession.ActionDetail = sactiondetail;
                    DisplayMessage(sactiondetail);
                    return false;
                }
                
            }
           
            // The sender is disposed only after all pings. A disposal exception also returns
            // false, even after good replies.
            try
            {
                pingSender.Dispose();
                pingSender = null;
            }
            catch
            {
                sactiondetail = "PING error, unable to perform pingSender disposing!";
                m_ActiveSession.ActiveStep.IRISFailureDescription = sactiondetail;
                m_ActiveSession.ActionDetail = sactiondetail;
                DisplayMessage(sactiondetail);

                return false;
            }

            // The final action detail is the text from the last ping, so a success on the last
            // ping shows "PING OK" even when pass is false.
            m_ActiveSession.ActionDetail = sactiondetail;
            DisplayMessage(sactiondetail);
            
            return pass;
        }

       

        #region "SUPPORTING"
        /// <summary>
        /// Refreshes the display and reports whether a stop has been requested, for use as a
        /// polling callback.
        /// </summary>
        private bool StopCheckDelegate()
        {
            UpdateDisplay();
            if (StopRequested)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Waits DelaySec seconds while keeping the UI responsive, and returns true only when a
        /// stop was requested during the wait. Callers store the result in m_StopRequested. Zero
        /// returns false at once, and a negative value skips the loop and only resets the delay
        /// fields.
        /// </summary>
        private bool DoExecuteDelay(int DelaySec, bool DisplayAction)
        {
            if (DelaySec == 0)
                return false;
            Stopwatch SW = new Stopwatch();
            SW.Start();
            m_ActiveSession.ElapsedDelaySec = 0;
            m_ActiveSession.DelaySec = DelaySec; //prepare GUI to show the Active Delay Info
            // The loop spins without sleeping, pumping messages and, if DisplayAction is set,
            // refreshing the display on every pass. The session's DelaySec and ElapsedDelaySec
            // fields give the GUI its countdown.
            while (m_ActiveSession.ElapsedDelaySec < DelaySec)
            {
                if (m_StopRequested)
                    return true; //returns True if Stop is Requested
                
               // The cast applies to the milliseconds before integer division, so whole seconds
               // are truncated. For example, 2999.6 ms becomes 2999, then 2, and a 3 s delay keeps
               // waiting.
               m_ActiveSession.ElapsedDelaySec = (int)SW.Elapsed.TotalMilliseconds/1000;
                if (DisplayAction)
                    UpdateDisplay();
                System.Windows.Forms.Application.DoEvents();
            }
            SW.Stop();
            // Clearing both fields hides the delay display again. A stopped wait returns before
            // this reset and leaves the fields set.
            m_ActiveSession.DelaySec = 0; //remove from GUI to show the Delay Info
            m_ActiveSession.ElapsedDelaySec = 0;
            if (DisplayAction)
                UpdateDisplay();
            return false;
        }
        #endregion

        #endregion

    }
}
