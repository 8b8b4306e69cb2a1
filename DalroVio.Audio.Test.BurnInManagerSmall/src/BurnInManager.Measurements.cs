/*
 * Runs one burn-in test-plan measurement for a session and decides whether it passes or fails.
 * DoMeasurement picks how to read by the measurement's name: a numeric or string read through the
 * Mezzo device calls, or the firmware version found at discovery. It then writes an aligned line
 * to the display, may log a MeasurementResult into the session summary, and checks the values
 * against the pass limits of the channels that the measurement's channel setting selects. It
 * shares the stop flag m_StopRequested, the m_AlwaysPASS switch and the m_DelayMeasurement delay
 * with the rest of the partial class, and ends every measurement that does not fail a limit or
 * stop early with that delay.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Test.Measurement;
using DalroVio.Audio.Test.BurnInTypes;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager  // note: marked it as partial as the application will reopen it for their own functions that must remain outside the library - but in the application application clases will not have access to the protded functions of the library class (also they probably don't need it)
    {
        #region Measurements

        /// <summary>
        /// Returns true only when the read succeeded and either every limit check passed or
        /// m_AlwaysPASS is set. A stop request seen at the start or after the message pump returns
        /// false at once, with no delay. A limit failure also returns false at once, so the
        /// trailing delay and display refresh are skipped. A disabled measurement, a failed read or
        /// an unknown name still waits the delay and then returns false, because Result stays
        /// false.
        /// </summary>
        public bool DoMeasurement(BurnInSession S, Measurement.Measurement m)
        {
            // Checked before any work, so a stop requested earlier ends this call without reading
            // or waiting.
            if (m_StopRequested) return false;
            bool Result = false;
            // These are placeholders of length one. The numeric and string reads replace them
            // through their out parameters, so the arrays used below are the ones the reads
            // return. On the firmware-version path Value keeps its single zero, which that path
            // never uses because it takes the string branch.
            double[] Value = new double[1];
            double[] values = new double[2];
            string[] sValue = new string[1];
            // MezzoMeasure selects the string path (sValue) instead of the numeric one (Value) for
            // display, logging and limits. Check3G then makes the string check look at the first
            // string only. Logged records that an entry was appended to S.Measurements, so the
            // limit checks know whether there is an entry whose Result they should set.
            bool MezzoMeasure = false;
            bool Check3G = false;
            string mandVal = "";
            bool MACMeasure = false;
            bool Logged = false;

            UInt16 activeOutputsMatrix = (UInt16)S.TestPlan.DUT.NumOutputs2Matrix;
            UInt16 nOutputsTP = (UInt16)S.TestPlan.DUT.NumOutputs;

            // A disabled measurement skips the read, display, logging and checks, but still waits
            // the measurement delay below.
            if (m.Enabled)
            {
                // Lets pending Windows Forms messages run before the device read, so a stop
                // requested from the user interface meanwhile is seen by the check just below.
                System.Windows.Forms.Application.DoEvents();
                if (m_StopRequested) return false;
                // Dispatches on the measurement's name with an exact, case-sensitive string match.
                // Any name not listed falls to the default case and fails.
                switch (m.Measures)
                {
                    // XPLORER1BC
                    case "Mzo_TempTrasf":
                    case "Mzo_VMainsRms":
                    case "Mzo_TempHeatSink":
                    case "Mzo_VccP":
                    case "Mzo_VccN":
                    case "Mzo_FanCurrent":
                    case "Mzo_VAuxP":
                    case "Mzo_VAuxN":
                    case "Mzo_TempCH":
                    case "Mzo_VRmsCH":
                    case "Mzo_IRmsCH":
                    case "Mzo_TempAmbPeak":
                    case "Mzo_PilotToneDetectionWaysCH":
                    case "Mzo_PilotToneDetectionImpedanceWaysCH":
                    case "Mzo_NominalImpedanceDetectionWaysCH":
                    case "Mzo_VPeakCH":
                    case "Mzo_IPeakCH":
                    case "Mzo_NominalImpedanceCH":
                    case "Mzo_FanTachometerPulses1":
                    case "Mzo_FanTachometerPulses2":
                    case "Mzo_SlowMeterGPIScaledValueCH":
                    case "Mzo_FastMeterVPeakInputMatrixCH":
                    case "Mzo_FastMeterVRmsInputMatrixCH":
                    case "Mzo_Source1VPeakCH":
                    case "Mzo_Source2VPeakCH":
                    case "Mzo_Source3VPeakCH":
                    case "Mzo_Source4VPeakCH":
                    case "Mzo_Source1VRmsCH":
                    case "Mzo_Source2VRmsCH":
                    case "Mzo_Source3VRmsCH":
                    case "Mzo_Source4VRmsCH":
                    case "Mzo_SourceSelectedCH":
                    case "Mzo_Source1PresenceCH":
                    case "Mzo_Source2PresenceCH":
                    case "Mzo_Source3PresenceCH":
                    case "Mzo_Source4PresenceCH":
                        // Every name above uses the same numeric read, which fills Value with the
                        // values the device returns. The limit checks below treat Value[0] as
                        // channel 1, Value[1] as channel 2 and so on. Check3G false sends these
                        // values to the per-channel switch.
                        Result = DoMezzoGetDeviceMeasurements(S, m.Measures, 1, 1, out Value, 15000);   // XPlorer measurements are only done on card 1 (subindex 1)
                        Check3G = false;
                        break;
                    // These two names read text instead of numbers. MezzoMeasure therefore routes
                    // display, logging and checks to sValue, and Check3G makes only sValue[0] be
                    // compared with the string limits.
                    case "Mzo_FanAlarms":
                    case "Mzo_GenericFault":
                        MezzoMeasure = true;
                        Result = DoMezzoGetDeviceString(S, m.Measures, 1, 1, out sValue, 15000);  // XPlorer measurements are only done on card 1
                        Check3G = true;
                        break;
                    // No device read happens here. The measurement succeeds when the firmware
                    // version captured at discovery is not empty, and that one string is shown,
                    // logged and checked like the text reads above. An empty version gives Result
                    // false, so the failure note is shown instead.
                    case "FW_Version_Discovery":
                        Result = S.fwVersionFromDiscovery != "" ? true : false;
                        sValue = new string[1];
                        sValue[0] = S.fwVersionFromDiscovery;
                        Check3G = true;
                        MezzoMeasure = true;
                        MACMeasure = false;
                        break;
                    // An unknown name is reported on the display and counts as a failed read:
                    // nothing is logged or checked, and after the delay the method returns false.
                    default:
                        DisplayMessage("Test Manager: misura non implementata [" + m.Measures + "]");
                        Result = false;
                        break;
                }
                if (Result)
                {
                    if (!MezzoMeasure)
                    {
                        // Each value is written right-aligned in six characters with three
                        // decimals and joined by " | "; for 1.5 and 12.25 this gives " 1.500 |
                        // 12.250". No culture is passed here, so the current culture decides the
                        // decimal mark.
                        for (int i = 0; i < Value.Length; i++)
                        {
                            if (mandVal.Length > 0) mandVal += " | ";
                            mandVal += String.Format("{0,6:0.000}", Value[i]);
                        }
                        string displayMeas = m.Measures;
                        if (m.SubSystem != "") displayMeas += " " + m.SubSystem;
                        // Pads the name, with the subsystem appended when it is not empty, to 35
                        // characters and the values to 70, both left-aligned, so lines of
                        // different measurements line up in columns on the display.
                        string title = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,-35}: {1, -70}", displayMeas, mandVal);
                        // The limits follow in two right-aligned six-character fields. An empty
                        // limit is replaced by six spaces so the brackets stay in the same column.
                        // The line ends with ", Check OFF" when m_AlwaysPASS skips the checks, and
                        // otherwise with the name of the channel setting.
                        title += String.Format(System.Globalization.CultureInfo.InvariantCulture, "      [ Limits: {0,6}", m.PassLowerLimits == "" ? "      " : m.PassLowerLimits);
                        title += String.Format(System.Globalization.CultureInfo.InvariantCulture, " | {0,6} ]", m.PassUpperLimits == "" ? "      " : m.PassUpperLimits);
                        title += m_AlwaysPASS ? ", Check OFF" : ", " + m.Channels.ToString();
                        DisplayMessage(title);
                        // Only steps that ask for it log results into the session summary.
                        // Otherwise Logged stays false, and the limit checks below leave
                        // S.Measurements untouched.
                        if (S.ActiveStep.LogMeasurementsInSessionSummary)
                        {
                            List<string> vals = new List<string>();
                            for (int i = 0; i < Value.Length; i++)
                            {
                                // Logged values use the invariant culture, so they always carry a
                                // '.' decimal mark, whatever the display line shows.
                                string strVal = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,6:0.000}", Value[i]);
                                vals.Add(strVal);
                            }
                            // The result records the active slot, step, loop and measurement
                            // indexes, the measurement, the step's description, the values as
                            // strings and a new time stamp.
                            MeasurementResult res = new MeasurementResult(S.ActiveSlotIndex, S.ActiveStepIndex, S.ActiveStepLoopIndex, S.ActiveMeasurementIndex, m, S.ActiveStep.MeasurementsDescription, vals, new TimeStamp());
                            // When the last logged entry has the same test-plan reference text, it
                            // is dropped before appending. Running the same measurement again back
                            // to back therefore keeps only the newest entry. Only the last entry
                            // is compared, so an older entry with the same reference further back
                            // stays.
                            if (S.Measurements.Count > 0 && S.Measurements.Last().TestplanReference.AsString() == res.TestplanReference.AsString())
                                S.Measurements.RemoveAt(S.Measurements.Count - 1);
                            S.AppendMeasurementResult(res);
                            Logged = true;
                        }
                    }
                    else
                    {
                        // String values are joined with " | " as they are, with no number
                        // formatting. The title pads the name to 35 characters and the values to
                        // 40 and, unlike the numeric line, shows no limits.
                        for (int i = 0; i < sValue.Length; i++)
                        {
                            if (mandVal.Length > 0) mandVal += " | ";
                            mandVal += sValue[i];
                        }
                        string displayMeas = m.Measures;
                        if (m.SubSystem != "") displayMeas += " " + m.SubSystem;
                        string title = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,-35}: {1, -40}", displayMeas, mandVal);
                        DisplayMessage(title);
                        if (S.ActiveStep.LogMeasurementsInSessionSummary)
                        {
                            List<string> vals = new List<string>();
                            for (int i = 0; i < sValue.Length; i++)
                            {
                                // The raw strings are logged unchanged, one per returned value.
                                vals.Add(sValue[i]);
                            }
                            MeasurementResult res = new MeasurementResult(S.ActiveSlotIndex, S.ActiveStepIndex, S.ActiveStepLoopIndex, S.ActiveMeasurementIndex, m, S.ActiveStep.MeasurementsDescription, vals, new TimeStamp());
                            if (S.Measurements.Count > 0 && S.Measurements.Last().TestplanReference.AsString() == res.TestplanReference.AsString())
                                S.Measurements.RemoveAt(S.Measurements.Count - 1);
                            S.AppendMeasurementResult(res);
                            Logged = true;
                        }
                    }
                }
                else
                {
                    // On a failed read the detail text becomes this failure note instead of
                    // values. Since Result is false, the limit checks are skipped and the method
                    // returns false after the delay.
                    mandVal = "Unable to perform measurement: " + m.Measures;
                }
                // ActionDetail and the step's IRISFailureDescription are written for every enabled
                // measurement, passing or not. They always hold the latest measurement's name with
                // its values or failure note, e.g. "Mzo_VccP:    48.000".
                S.ActionDetail = m.Measures + ":    " + mandVal;
                S.ActiveStep.IRISFailureDescription = S.ActionDetail;
                // Refreshes the display after the detail texts change and before the limit checks
                // run.
                UpdateDisplay();
                // Each limit failure marks this measurement's entry, when it was logged above, as
                // failed and returns at once, so later channels are not checked. A failed read
                // skips the limit checks.
                if (!m_AlwaysPASS && Result)
                {
                    if (!MezzoMeasure)
                    {
                        if (!Check3G)
                        {
                            switch (m.Channels)
                            {
                                // Each returned value is checked against the lower limit and then
                                // the upper limit of channel i + 1. A lower-limit failure returns
                                // before the upper limit is tried. Every value is checked, e.g.
                                // three values become channels 1, 2 and 3.
                                case enMeasurementChannels.MeasureRefA7AfterCH:
                                    for (int i = 0; i < Value.Length; i++)
                                    {
                                        if (!DoCheckLowerLimit(S, m, (i + 1), Value[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimit(S, m, (i + 1), Value[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                    break;
                                // Checks only the first two values, as channels 1 and 2, however
                                // many values Value holds. It expects the read to return at least
                                // two values.
                                case enMeasurementChannels.MeasureRefB7BeforeCH:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        if (!DoCheckLowerLimit(S, m, (i + 1), Value[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimit(S, m, (i + 1), Value[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                    break;
                                // With at least four values, the third and fourth (Value[2],
                                // Value[3]) are checked as channels 3 and 4. With fewer, the first
                                // two values are checked under channels 3 and 4 instead.
                                case enMeasurementChannels.MeasureRefA7EditionB:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        if (Value.Length >= 4)
                                        {
                                            if (!DoCheckLowerLimit(S, m, (i + 3), Value[2+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 3), Value[2+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            // this shouldn't happen
                                            if (!DoCheckLowerLimit(S, m, (i + 3), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 3), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }

                                        }
                                    }
                                    break;
                                // Same pattern one pair further: Value[4] and Value[5] are checked
                                // as channels 5 and 6 when at least six values came back;
                                // otherwise the first two values are checked under those channel
                                // numbers.
                                case enMeasurementChannels.MeasureRefB7EditionB:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        if (Value.Length >= 6)
                                        {
                                            if (!DoCheckLowerLimit(S, m, (i + 5), Value[4+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 5), Value[4+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            // this shouldn't happen
                                            if (!DoCheckLowerLimit(S, m, (i + 5), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 5), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                        }
                                    }
                                    break;
                                // Value[6] and Value[7] are checked as channels 7 and 8 when at
                                // least eight values came back; otherwise the first two values are
                                // checked under channels 7 and 8.
                                case enMeasurementChannels.MeasureRefA7EditionBLevel2:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        if (Value.Length >= 8)
                                        {
                                            if (!DoCheckLowerLimit(S, m, (i + 7), Value[6+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 7), Value[6+i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            // this shouldn't happen
                                            if (!DoCheckLowerLimit(S, m, (i + 7), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                            if (!DoCheckUpperLimit(S, m, (i + 7), Value[i]))
                                            {
                                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                                return false;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    // Any other channel setting names a single channel, and its
                                    // enum value is the 1-based channel number. A setting worth 3
                                    // needs at least three values and checks Value[2]. Too few
                                    // values is reported, marks the logged entry failed and
                                    // returns false.
                                    int chAsIndex = (int)m.Channels;
                                    if (Value.Length < chAsIndex)
                                    {
                                        DisplayMessage("Measurement error: unable to check limits for channel " + chAsIndex.ToString() + ", too few values!");
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                    if (!DoCheckLowerLimit(S, m, chAsIndex, Value[chAsIndex - 1]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                    if (!DoCheckUpperLimit(S, m, chAsIndex, Value[chAsIndex - 1]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            if (!DoCheckLowerLimit(S, m, 1, Value[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                            if (!DoCheckUpperLimit(S, m, 1, Value[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                        }
                    }
                    else if (Check3G)   // program internal strings
                    {
                        if (!MACMeasure)
                        {
                            // With Check3G set, only the first string is compared, as channel 1,
                            // with the string lower and upper limits.
                            if (!DoCheckLowerLimitString(S, m, 1, sValue[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                            if (!DoCheckUpperLimitString(S, m, 1, sValue[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                        }
                        else    // MAC string is formatted differently, must be upper and lowecased according to the pass level
                        {
                            if (!DoCheckLowerLimitMACString(S, m, 1, sValue[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                            if (!DoCheckUpperLimitMACString(S, m, 1, sValue[0]))
                            {
                                if (Logged) S.Measurements.Last().Measurement.Result = false;
                                return false;
                            }
                        }
                    }
                    else
                    {
                        switch (m.Channels)
                        {
                            case enMeasurementChannels.MeasureRefA7AfterCH:
                                // Check Visible Channel
                                for (int i = 0; i < sValue.Count(); i++)

                                {
                                    if (!DoCheckLowerLimitString(S, m, (i + 1), sValue[i]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                    if (!DoCheckUpperLimitString(S, m, (i + 1), sValue[i]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                }
                                break;
                            case enMeasurementChannels.MeasureRefB7BeforeCH:
                                // Check Voltage and Impedance Channel
                                for (int i = 0; i < 2; i++)
                                {
                                    if (!DoCheckLowerLimitString(S, m, (i + 1), sValue[i]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                    if (!DoCheckUpperLimitString(S, m, (i + 1), sValue[i]))
                                    {
                                        if (Logged) S.Measurements.Last().Measurement.Result = false;
                                        return false;
                                    }
                                }
                                break;
                            case enMeasurementChannels.MeasureRefA7EditionB:
                                // Check Visible and Voltage channel
                                for (int i = 0; i < 2; i++)
                                {
                                    if (Value.Length >= 4)
                                    {
                                        if (!DoCheckLowerLimitString(S, m, (i + 3), sValue[2+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 3), sValue[2+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // this shouldn't happen
                                        if (!DoCheckLowerLimitString(S, m, (i + 3), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 3), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                }
                                break;
                            case enMeasurementChannels.MeasureRefB7EditionB:
                                // Check Voltage and Impedance Edition B
                                for (int i = 0; i < 2; i++)
                                {
                                    if ( Value.Length >= 6)
                                    {
                                        if (!DoCheckLowerLimitString(S, m, (i + 5), sValue[4+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 5), sValue[4+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // this shouldn't happen
                                        if (!DoCheckLowerLimitString(S, m, (i + 5), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 5), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                }
                                break;
                            case enMeasurementChannels.MeasureRefA7EditionBLevel2:
                                //Check Visible
                                for (int i = 0; i < 2; i++)
                                {
                                    if (Value.Length >= 8)
                                    {
                                        if (!DoCheckLowerLimitString(S, m, (i + 7), sValue[6+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 7), sValue[6+i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // this shouldn't happen
                                        if (!DoCheckLowerLimitString(S, m, (i + 7), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                        if (!DoCheckUpperLimitString(S, m, (i + 7), sValue[i]))
                                        {
                                            if (Logged) S.Measurements.Last().Measurement.Result = false;
                                            return false;
                                        }
                                    }
                                }
                                break;
                            default:
                                int chAsIndex = (int)m.Channels;
                                if (sValue.Length < chAsIndex)
                                {
                                    DisplayMessage("Measurement error: unable to check limits for channel " + chAsIndex.ToString() + ", too few values!");
                                    if (Logged) S.Measurements.Last().Measurement.Result = false;
                                    return false;
                                }
                                if (!DoCheckLowerLimitString(S, m, chAsIndex, sValue[chAsIndex - 1]))
                                {
                                    if (Logged) S.Measurements.Last().Measurement.Result = false;
                                    return false;
                                }
                                if (!DoCheckUpperLimitString(S, m, chAsIndex, sValue[chAsIndex - 1]))
                                {
                                    if (Logged) S.Measurements.Last().Measurement.Result = false;
                                    return false;
                                }
                                break;
                        }
                    }
                    // Reached only when every check above passed, so the logged entry, if any, is
                    // marked passed. With m_AlwaysPASS or a failed read this whole block is
                    // skipped, and the entry's Result is not set here.
                    if (Logged) S.Measurements.Last().Measurement.Result = true;
                }
            }
            // Every path that gets here waits the measurement delay, including disabled
            // measurements and failed reads. The delay's return value becomes the stop flag, so a
            // true return ends this call with false.
            m_StopRequested = DoExecuteDelay(m_DelayMeasurement, false);
            if (m_StopRequested) return false;
            // Refreshes the display once more after the delay. Result is then true only for a
            // successful read whose checks passed or were switched off.
            UpdateDisplay();
            return Result;
        }

        #endregion
    }
}
