/*
 * Implements command-driven test steps of BurnInManager: each public step reads the active step's
 * CommandString, acts on it, and returns true for pass or false for fail. DoMeasurementCalc builds
 * a new measurement from two earlier session results as an element-wise ratio, optionally in dB.
 * It then shows the values, may log them, and tests them through the numeric limit helpers; the
 * string and MAC helpers apply exact-text and hex-number limits in the same way.
 * DoMezzoProgBoardSet and DoMezzoSelfBoardSet send comma-separated settings to fixture objects in
 * a fixed order and stop at the first reply other than OK. DoMEZZO_JLinkProgram routes SOA
 * commands to a flow that rewrites a J-Link script, runs Jlink.exe and scans its output for
 * success markers. Most failure paths record the reason in IRISFailureDescription and
 * ActionDetail, show it through DisplayMessage and refresh the display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Test.BurnInTypes;
using DalroVio.Audio.Test.TestPlanSmall;
using DalroVio.Audio.Test.UtilityBoards;
using DalroVio.Audio.Test.PBus;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading; //for thread & sleep
using System.IO; //for settings file

using DalroVio.Audio.Test.Measurement;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    public partial class BurnInManager
    {
        /// <summary>
        /// Derives a new measurement from two earlier results of the session by dividing each
        /// element of the first by the matching element of the second, optionally converting to dB.
        /// The values are shown, optionally logged, and then checked against limits. Returns true
        /// when the step passes; each reported failure returns false.
        /// </summary>
        public bool DoMeasurementCalc(BurnInSession S)
        {
            // Splitting on both '|' and ',' gives the layout
            // name|Desc,Ref1,Ref2,Lower,Upper,Channels,Units, for example
            // X|Gain,1/2/0,1/3/0,-1,1,BothSeparatedCh1Ch2,dB. Field 0 is not read here, and
            // because ',' is a separator no field, limits included, can contain a comma.
            string[] cmdParameter = S.ActiveStep.CommandString.Split(new Char[] { '|', ',' });
            string ErrS = "";

            // Fewer than eight fields fail the step before anything is parsed; fields past the
            // eighth are accepted and ignored.
            if (cmdParameter.Length < 8)
            {
                ErrS = "Do_MeasCalc command string uncompleted";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            bool SingleValue = true;

            string Desc = cmdParameter[1];
            string Ref1 = cmdParameter[2];
            string Ref2 = cmdParameter[3];
            string LowerLimit = cmdParameter[4];
            string UpperLimit = cmdParameter[5];
            string Chs = cmdParameter[6];
            // Only the exact, case-sensitive text dB turns on the logarithmic conversion; any
            // other unit text leaves the plain ratio and an empty unit string.
            bool IsdB = (cmdParameter[7] == "dB") ? true : false;

            // Each reference names an earlier result as slot/step/measure, e.g. 1/2/0; anything
            // other than exactly three parts is rejected.
            string[] Ref1Values = Ref1.Split('/');
            string[] Ref2Values = Ref2.Split('/');

            if (Ref1Values.Length != 3 || Ref2Values.Length != 3)
            {
                ErrS = "Do_MeasCalc wrong Measurements reference: Ref1 " + Ref1 + " Ref2 " + Ref2;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // These conversions run before the try block, so a non-numeric part, or one outside
            // the Int16 range, throws out of the method instead of being reported as a step
            // failure.
            int ref1slot = Convert.ToInt16(Ref1Values[0]);
            int ref1step = Convert.ToInt16(Ref1Values[1]);
            int ref1index = Convert.ToInt16(Ref1Values[2]);

            int ref2slot = Convert.ToInt16(Ref2Values[0]);
            int ref2step = Convert.ToInt16(Ref2Values[1]);
            int ref2index = Convert.ToInt16(Ref2Values[2]);

            // A null or empty measurement list fails the step through the else branch at the end.
            if (S.Measurements != null && S.Measurements.Count > 0)
            {
                try
                {
                    List<double> values = new List<double>();

                    // FindLast returns the last matching entry in the list, so when a referenced
                    // step ran more than once the most recently appended result is used.
                    MeasurementResult result1 = S.Measurements.FindLast((t) => { return (t.TestplanReference.Slot == ref1slot) && (t.TestplanReference.Step == ref1step) && (t.TestplanReference.Measure == ref1index); });
                    MeasurementResult result2 = S.Measurements.FindLast((t) => { return (t.TestplanReference.Slot == ref2slot) && (t.TestplanReference.Step == ref2step) && (t.TestplanReference.Measure == ref2index); });

                    // Both references must resolve; the message does not say which of the two was
                    // not found.
                    if (result1 == null || result2 == null)
                    {
                        ErrS = "Do_MeasCalc wrong MeasurementResult reference: Ref1 and Ref2";
                        S.ActiveStep.IRISFailureDescription = ErrS;
                        DisplayMessage(ErrS);
                        m_ActiveSession.ActionDetail = ErrS;
                        this.UpdateDisplay();
                        return false;
                    }

                    List<string> mearRef1 = result1.MeasurementValues;
                    List<string> mearRef2 = result2.MeasurementValues;

                    // Elements are paired by position, so both results must hold the same number
                    // of values; the message concatenates them without separators.
                    if (mearRef1.Count != mearRef2.Count)
                    {
                        ErrS = "Do_MeasCalc wrong Measurements reference: Ref1 and Ref2 have different number of elements {" + string.Concat(mearRef1) + "} {" + string.Concat(mearRef2) + "}";
                        S.ActiveStep.IRISFailureDescription = ErrS;
                        DisplayMessage(ErrS);
                        m_ActiveSession.ActionDetail = ErrS;
                        this.UpdateDisplay();
                        return false;
                    }

                    // With more than one value the channel setting decides which values are
                    // limit-checked; a single value is always checked as channel 1.
                    if (mearRef1.Count > 1)
                        SingleValue = false;

                    for (int i = 0; i < mearRef1.Count; i++)
                    {
                        // Values are parsed with the invariant culture, so they must use '.' as
                        // decimal point; a value that does not parse throws and is reported by the
                        // catch below.
                        double tmp1 = Convert.ToDouble(mearRef1[i], System.Globalization.CultureInfo.InvariantCulture);
                        double tmp2 = Convert.ToDouble(mearRef2[i], System.Globalization.CultureInfo.InvariantCulture);

                        // Worked example: 2.0 / 1.0 gives 2, which in dB becomes 20 * log10(2),
                        // about 6.021. A zero divisor gives infinity, or NaN for 0/0, rather than
                        // an exception.
                        double calcvalue = tmp1 / tmp2;

                        if (IsdB == true)
                        {
                            // A zero ratio has no logarithm, so it is pinned to -140 dB. A
                            // negative ratio is not handled here and yields NaN, which both
                            // numeric limit checks fail.
                            if (calcvalue != 0)
                                calcvalue = 20 * Math.Log10(calcvalue);
                            else
                                calcvalue = -140;
                        }

                        values.Add(calcvalue);
                    }

                    string calcValueText = "";
                    // This object only carries the description, limits, units and channel setting
                    // to the display, the logged result and the limit helpers; the limits stay as
                    // text and are parsed inside the helpers.
                    Measurement.Measurement m = new Measurement.Measurement();
                    m.Measures = Desc;
                    m.PassLowerLimits = LowerLimit;
                    m.PassUpperLimits = UpperLimit;
                    if (IsdB == true)
                        m.Units = "dB";
                    else
                        m.Units = "";


                    // Enum.Parse is case-sensitive here and also accepts a numeric string; an
                    // unknown name throws and ends in the catch as a step failure.
                    m.Channels = (enMeasurementChannels)Enum.Parse(typeof(enMeasurementChannels), Chs);

                    for (int i = 0; i < values.Count; i++)
                    {
                        if (calcValueText.Length > 0)
                            calcValueText += " | ";

                        // Each value is padded to six characters with three decimals and joined by
                        // ' | ', e.g. ' 6.021 | -0.500'.
                        calcValueText += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,6:0.000}", values[i]);
                    }

                    // The line is laid out in fixed-width columns: description padded to 35,
                    // values to 70 and each limit to 6, with six spaces printed when a limit is
                    // empty.
                    string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,-35}: {1, -70}", m.Measures, calcValueText);
                    msg += string.Format(System.Globalization.CultureInfo.InvariantCulture, "      [ Limits: {0,6}", (m.PassLowerLimits == "") ? "      " : m.PassLowerLimits);
                    msg += string.Format(System.Globalization.CultureInfo.InvariantCulture, " | {0,6} ]", (m.PassUpperLimits == "") ? "      " : m.PassUpperLimits);
                    // With m_AlwaysPASS set the line ends with Check OFF instead of the channel
                    // setting, matching the skipped limit checks further down.
                    msg += (m_AlwaysPASS) ? ", Check OFF" : ", " + m.Channels.ToString();
                    DisplayMessage(msg);

                    // Logged values are rounded to one decimal, e.g. 6.0206 is stored as '   6.0',
                    // so anything reading this result back gets the rounded text rather than the
                    // full-precision value.
                    if (S.ActiveStep.LogMeasurementsInSessionSummary)
                    {
                        //register measurements in session
                        List<string> MeasurementValues = new List<string>();
                        for (int i = 0; i < values.Count; i++)
                        {
                            string logValueText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,6:0.0}", values[i]);
                            MeasurementValues.Add(logValueText);
                        }

                        // The result is recorded under the session's active slot, step and loop
                        // index.
                        MeasurementResult res = new MeasurementResult(S.ActiveSlotIndex,
                                                                    S.ActiveStepIndex,
                                                                    S.ActiveStepLoopIndex,
                                                                    0,
                                                                    m,
                                                                    S.ActiveStep.MeasurementsDescription,
                                                                    MeasurementValues,
                                                                    new TimeStamp());

                        // Appending happens before the limit checks, so the result is logged even
                        // when the step then fails.
                        S.AppendMeasurementResult(res);

                    }
                    

                    // The computed text is written to the failure description even when the step
                    // goes on to pass; a failing limit check overwrites it with its own FAIL
                    // message.
                    S.ActionDetail = m.Measures + ":    " + calcValueText;
                    S.ActiveStep.IRISFailureDescription = S.ActionDetail;
                    this.UpdateDisplay();

                    // When m_AlwaysPASS is set no limit is checked, and the step passes once the
                    // values are shown and logged.
                    if (m_AlwaysPASS == false)
                    {
                        if (SingleValue == false)
                        {
                            // Each case stops at the first failing check, lower limit before
                            // upper; the channel number passed on is used only in the FAIL
                            // message.
                            switch (m.Channels)
                            {
                                case enMeasurementChannels.BothSeparatedCh1Ch2:
                                    // Every value is checked, labelled channel 1, 2, 3 and so on
                                    // by position.
                                    for (int i = 0; i < values.Count; i++)
                                    {
                                        if (!DoCheckLowerLimit(S, m, i + 1, values[i])) return false;
                                        if (!DoCheckUpperLimit(S, m, i + 1, values[i])) return false;
                                    }
                                    break;
                                case enMeasurementChannels.StereoSeparatedCh1Ch2:
                                    // Only the first two values are checked, as channels 1 and 2;
                                    // any further values are ignored.
                                    for (int i = 0; i < 2; i++)
                                    {
                                        if (!DoCheckLowerLimit(S, m, i + 1, values[i])) return false;
                                        if (!DoCheckUpperLimit(S, m, i + 1, values[i])) return false;
                                    }
                                    break;
                                case enMeasurementChannels.StereoCh3Ch4:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        // With at least four values, values 3 and 4 are checked as
                                        // channels 3 and 4; with fewer, the first two values are
                                        // checked under the labels 3 and 4. Two values are present
                                        // here, since SingleValue is false.
                                        if (values.Count >= 4)
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 3, values[2 + i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 3, values[2 + i])) return false;
                                        }
                                        else
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 3, values[i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 3, values[i])) return false;
                                        }
                                    }
                                    break;
                                case enMeasurementChannels.StereoCh5Ch6:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        // Same rule for channels 5 and 6: values 5 and 6 when
                                        // there are at least six values, otherwise the first two.
                                        if (values.Count >= 6)
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 5, values[4 + i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 5, values[4 + i])) return false;
                                        }
                                        else
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 5, values[i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 5, values[i])) return false;
                                        }
                                    }
                                    break;
                                case enMeasurementChannels.StereoCh7Ch8:
                                    for (int i = 0; i < 2; i++)
                                    {
                                        // Same rule for channels 7 and 8, using values 7 and 8
                                        // when at least eight exist, otherwise the first two.
                                        if (values.Count >= 8)
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 7, values[6 + i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 7, values[6 + i])) return false;
                                        }
                                        else
                                        {
                                            if (!DoCheckLowerLimit(S, m, i + 7, values[i])) return false;
                                            if (!DoCheckUpperLimit(S, m, i + 7, values[i])) return false;
                                        }
                                    }
                                    break;
                                default:
                                    // Any other channel setting is taken as a 1-based channel
                                    // number through its enum value; for example, a value of 3
                                    // checks only values[2]. Fewer values than that fails the step
                                    // without setting the failure description.
                                    int c = (int)m.Channels;

                                    if (values.Count < c)
                                    {
                                        DisplayMessage("Measurement error: unable to check limits for channel " + c + ", too few values!");
                                        return false;
                                    }

                                    if (!DoCheckLowerLimit(S, m, c, values[c - 1])) return false;
                                    if (!DoCheckUpperLimit(S, m, c, values[c - 1])) return false;
                                    break;
                            }
                        }
                        else
                        {
                            // A single value is checked as channel 1 whatever the channel setting
                            // says.
                            if (!DoCheckLowerLimit(S, m, 1, values[0])) return false;
                            if (!DoCheckUpperLimit(S, m, 1, values[0])) return false;
                        }
                    }
                }
                catch (Exception ecc)
                {
                    // Parse errors, an unknown channel name and index errors inside the try all
                    // end here as a failed step carrying the exception message.
                    ErrS = "Do_MeasCalc: " + ecc.Message;
                    S.ActiveStep.IRISFailureDescription = ErrS;
                    DisplayMessage(ErrS);
                    m_ActiveSession.ActionDetail = ErrS;
                    this.UpdateDisplay();
                    return false;
                }
            }
            else
            {
                ErrS = "Do_MeasCalc wrong data in memory";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }
            return true;
        }

        //--------private methods-----------------
        private bool DoCheckLowerLimit(BurnInSession S, Measurement.Measurement m, int Ch, double v)
        {
            // An empty lower limit skips the check; the comparison is strict, so a value equal to
            // the limit passes.
            if (m.PassLowerLimits != "")
            {
                double Limit = -10000;//default minimum value == check pass

                //System.Globalization is used to handle SNR '-' with right culture
                double.TryParse(m.PassLowerLimits, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out Limit);

                // A NaN value fails neither comparison, so it is failed explicitly.
                if (v < Limit || double.IsNaN(v))
                {
                    // The limit is echoed as written in the command string, not as parsed, and the
                    // value uses invariant formatting.
                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Lower Limit: " + m.PassLowerLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }

            return true;
        }
        private bool DoCheckUpperLimit(BurnInSession S, Measurement.Measurement m, int Ch, double v)
        {
            // Mirror of the lower check: an empty limit skips it, a value above the limit or NaN
            // fails, and a value equal to the limit passes. Example: with limit 1, value 1.2 fails
            // as 'FAIL: [Gain], CH1, Upper Limit: 1, value: 1.2'.
            if (m.PassUpperLimits != "")
            {

                double Limit = 10000; //default maximum value == check pass
                double.TryParse(m.PassUpperLimits, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out Limit);
                if (v > Limit || double.IsNaN(v))
                {
                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Upper Limit: " + m.PassUpperLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }
            return true;
        }
        private bool DoCheckLowerLimitString(BurnInSession S, Measurement.Measurement m, int Ch, string v)
        {
            // String variant: any non-empty lower limit must equal the value exactly, using an
            // ordinal, case-sensitive comparison; no ordering is applied.
            if (m.PassLowerLimits != "")
            {
                if (v != m.PassLowerLimits) //exact match for given string
                {
                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Lower Limit: " + m.PassLowerLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }

            return true;
        }
        private bool DoCheckUpperLimitString(BurnInSession S, Measurement.Measurement m, int Ch, string v)
        {
            // Same exact-match rule as the lower string check, applied to the upper limit text.
            if (m.PassUpperLimits != "")
            {
                if (v != m.PassUpperLimits) //exact match for given string
                {
                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Upper Limit: " + m.PassUpperLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }
            return true;
        }
        private bool DoCheckLowerLimitMACString(BurnInSession S, Measurement.Measurement m, int Ch, string v)
        {
            // An empty lower limit skips the check. Otherwise colons are removed and the twelve
            // hex digits are read as one Int64, so '00:00:00:00:00:10' (16) passes a limit of
            // '00:00:00:00:00:0F' (15).
            if (m.PassLowerLimits != "")
            {
                //assume empty mac id is ??:??:??:??:??:??
                string sComp = v.Replace(":", "");
                long MacComp = 0;
                const string MacPattern = @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})" +
                    @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})" +
                    @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})";

                // The pattern has no anchors, so it only asks for twelve hex digits in a row
                // somewhere in the text; Int64.Parse then decides whether the whole string is a
                // hex number and throws on any other character.
                if (System.Text.RegularExpressions.Regex.IsMatch(sComp, MacPattern))
                {
                    try
                    {
                        MacComp = Int64.Parse(sComp, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        // An unreadable value is taken as 0, which lies below any valid non-zero
                        // limit and so fails.
                        MacComp = 0;
                    }
                }
                else
                {
                    MacComp = 0;
                }
               
                long MacLimit = 0;
                // The limit text goes through the same colon removal and pattern test as the
                // value.
                string sLim = m.PassLowerLimits.Replace(":", "");

                if (System.Text.RegularExpressions.Regex.IsMatch(sLim, MacPattern))
                {
                    try
                    {
                        MacLimit = Int64.Parse(sLim, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        // An unreadable limit becomes 281474976710655, so nearly every value then
                        // falls below it and fails.
                        MacLimit = 281474976710655;
                    }
                }
                else
                {
                    MacLimit = 281474976710655;
                }

                // Strict comparison: a value equal to the lower limit passes.
                if (MacComp < MacLimit)
                {

                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Lower Limit: " + m.PassLowerLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    S.ActiveStep.IRISFailureDescription = msg;

                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }

            return true;
        }
        private bool DoCheckUpperLimitMACString(BurnInSession S, Measurement.Measurement m, int Ch, string v)
        {
            if (m.PassUpperLimits != "")
            {

                // Same parsing as the lower MAC check, with the fallbacks reversed so that
                // unreadable input again pushes toward failure: an unreadable value becomes
                // 281474976710655 and an unreadable upper limit becomes 0.
                string sComp = v.Replace(":", "");
                long MacComp = 0;
                const string MacPattern = @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})" +
                    @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})" +
                    @"([a-fA-F0-9]{2})" + @"([a-fA-F0-9]{2})";

                if (System.Text.RegularExpressions.Regex.IsMatch(sComp, MacPattern))
                {
                    try
                    {
                        MacComp = Int64.Parse(sComp, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        MacComp = 281474976710655;
                    }
                }
                else
                {
                    MacComp = 281474976710655;
                }
               
                long MacLimit = 0;
                string sLim = m.PassUpperLimits.Replace(":", "");

                if (System.Text.RegularExpressions.Regex.IsMatch(sLim, MacPattern))
                {
                    try
                    {
                        MacLimit = Int64.Parse(sLim, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                        MacLimit = 0;
                    }
                }
                else
                {
                    MacLimit = 0;
                }

                // Fails only when the value is strictly greater than the limit.
                if (MacComp > MacLimit)
                {

                    string msg = "FAIL: [" + m.Measures
                               + "], CH" + Ch
                               + ", Upper Limit: " + m.PassUpperLimits.ToString(System.Globalization.CultureInfo.InvariantCulture)
                               + ", value: " + v.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    S.ActiveStep.IRISFailureDescription = msg;

                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    this.UpdateDisplay();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends two settings to the programming fixture through MezzoProgClass, JTAG first and
        /// then serial. The command must split on '|' into exactly two parts, the second holding
        /// comma-separated values such as X|a,b; a second part without a comma throws when its
        /// second value is read.
        /// </summary>
        public bool DoMezzoProgBoardSet(BurnInSession S)
        {
            string ErrS = "";
            string[] cmdParameter = S.ActiveStep.CommandString.Split('|');

            // This early failure sets S.ActionDetail and shows the text, but does not refresh the
            // display.
            if (cmdParameter.Length != 2)
            {
                ErrS = "MZO_PROG_BOARD  CommandString error, unable to execute step.";
                S.ActiveStep.IRISFailureDescription = ErrS;
                S.ActionDetail = ErrS;
                DisplayMessage(ErrS);
                return false;
            }

            ErrS = "MZO_PROG_BOARD : " + cmdParameter[1];
            S.ActionDetail = ErrS;
            DisplayMessage(ErrS);

            string sresponse;
            // A new MezzoProgClass is created on every call; no fixture object is kept between
            // steps.
            MezzoProgClass mo_prog = new MezzoProgClass();

            string[] SettingValues = cmdParameter[1].Split(',');

            // SettingValues[0] goes to SetJTAG and SettingValues[1] to SetSerial; each reply comes
            // back through the out parameter.
            mo_prog.SetJTAG(SettingValues[0], out sresponse);
            // Only the exact reply text OK counts as success; anything else fails the step with
            // the reply appended, and the serial setting is then not sent.
            if (sresponse == "OK")
            {
                ErrS = "MZO_PROG_BOARD  JTag executed";
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
            }
            else
            {
                ErrS = "MZO_PROG_BOARD JTag ERROR: " + sresponse;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // Reached only after the JTAG setting answered OK.
            mo_prog.SetSerial(SettingValues[1], out sresponse);
            if (sresponse == "OK")
            {
                ErrS = "MZO_PROG_BOARD  Serial executed";
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
            }
            else
            {
                ErrS = "MZO_PROG_BOARD Serial ERROR: " + sresponse;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets three routing options on the self-test fixture through MezzoSelfClass in the fixed
        /// order OUT34IN12, OUT12IN34, ANAtoJACK, stopping at the first reply other than OK. The
        /// second part of the command must hold three comma-separated values.
        /// </summary>
        public bool DoMezzoSelfBoardSet(BurnInSession S)
        {
            string ErrS = "";
            string[] cmdParameter = S.ActiveStep.CommandString.Split('|');

            if (cmdParameter.Length != 2)
            {
                ErrS = "MZO_SELF_BOARD  CommandString error, unable to execute step.";
                S.ActiveStep.IRISFailureDescription = ErrS;
                S.ActionDetail = ErrS;
                DisplayMessage(ErrS);
                return false;
            }

            string sresponse;
            MezzoSelfClass mo_self = new MezzoSelfClass();

            // The presence check runs before any setting, so a missing device fails the step
            // without anything being sent.
            if (!mo_self.GetStatus())
            {
                ErrS = "MZO_SELF_BOARD: hardware not found, check USB connection or FTDI drivers";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            string[] SettingValues = cmdParameter[1].Split(',');

            // Each setter reports through its out parameter, and only the exact text OK lets the
            // next setting be sent.
            mo_self.OUT34IN12_Set(SettingValues[0], out sresponse);
            if (sresponse == "OK")
            {
                ErrS = "MZO_SELF_BOARD executed";
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
            }
            else
            {
                ErrS = "MZO_SELF_BOARD ERROR: " + sresponse;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // Sent only if the first setting answered OK; its messages are labelled Serial.
            mo_self.OUT12IN34_Set(SettingValues[1], out sresponse);
            if (sresponse == "OK")
            {
                ErrS = "MZO_SELF_BOARD Serial executed";
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
            }
            else
            {
                ErrS = "MZO_SELF_BOARD Serial ERROR: " + sresponse;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // The third value is sent last; the step passes only if all three settings answered
            // OK.
            mo_self.ANAtoJACK_Set(SettingValues[2], out sresponse);
            if (sresponse == "OK")
            {
                ErrS = "MZO_SELF_BOARD Serial executed";
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
            }
            else
            {
                ErrS = "MZO_SELF_BOARD Serial ERROR: " + sresponse;
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Dispatches a J-Link programming step after splitting on '|' and ','. Field 1 is checked
        /// for the lowercase text soa, which selects the SOA flow; any other text goes to
        /// DoMEZZO_DSPJLinkProgram.
        /// </summary>
        public bool DoMEZZO_JLinkProgram(BurnInSession S)
        {
            string[] cmdParameter = S.ActiveStep.CommandString.Split(new Char[] { '|', ',' });
            string ErrS = "";

            // Three fields are the minimum for this dispatch; the SOA flow re-splits the same
            // command and needs four.
            if (cmdParameter.Length < 3)
            {
                ErrS = "JLink command string uncompleted";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // Contains is case-sensitive here, so a field holding SOA in capitals goes to the DSP
            // flow.
            if (cmdParameter[1].Contains("soa")) return DoMEZZO_SOAJLinkProgram(S);
            else return DoMEZZO_DSPJLinkProgram(S);
        }

        /// <summary>
        /// Programs a board through the J-Link command-line tool. Fields are [1] device type (also
        /// the script name), [2] SOA image file, [3] primer image file. A copy of the device's .jdebug
        /// script with those file names is written beside it, then run.
        /// </summary>
        public bool DoMEZZO_SOAJLinkProgram(BurnInSession S)
        {
            string[] cmdParameter = S.ActiveStep.CommandString.Split(new Char[] { '|', ',' });
            string ErrS = "";

            if (cmdParameter.Length < 4)
            {
                ErrS = "JLink SOA command string uncompleted";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;
            }

            // Jlink.exe and its device scripts are looked up under PTEAddOn\JLink beside the
            // application's startup folder.
            string appPath = Application.StartupPath + "\\PTEAddOn\\JLink\\Jlink.exe";
            string stringPath = Application.StartupPath;
            string msgStart = "J-Link SOA programming  ... ";

            string appJdebugPath = stringPath + "\\PTEAddOn\\JLink\\";
            string deviceType = cmdParameter[1];
            string SOAfilename = cmdParameter[2];
            string PRIMERfilename = cmdParameter[3];

            msgStart += "[" + deviceType + "][" + SOAfilename + "][" + PRIMERfilename + "]";
            DisplayMessage(msgStart);
            m_ActiveSession.ActionDetail = msgStart;
            this.UpdateDisplay();

            try
            {
                // Field 1 names the script, so a device type of abc reads devices\abc.jdebug; if
                // that file is missing the step fails before J-Link is started.
                string CMDScriptPath = appJdebugPath + "devices\\" + deviceType + ".jdebug";

                string[] allLines;

                if (File.Exists(CMDScriptPath))
                    allLines = File.ReadAllLines(CMDScriptPath);
                else
                {
                    ErrS = "JLink SOA ComamndScript file not found!";
                    S.ActiveStep.IRISFailureDescription = ErrS;
                    DisplayMessage(ErrS);
                    m_ActiveSession.ActionDetail = ErrS;
                    this.UpdateDisplay();
                    return false;
                }

                //parsing lines to update filename
                int i = 0;
                foreach (string line in allLines)
                {
                    // Each line containing loadfile is replaced whole. A line that also contains
                    // primer or Primer gets the primer file; otherwise one containing Soa, exact
                    // case, gets the SOA file. The primer test wins when both match, and all other
                    // lines are copied unchanged.
                    if (line.Contains("loadfile") && (line.Contains("primer") || line.Contains("Primer")))
                    {
                        // The file name is written between double quotes exactly as given in the
                        // command.
                        allLines[i] = "loadfile \"" + PRIMERfilename + "\"";
                    }
                    else if (line.Contains("loadfile") && line.Contains("Soa"))
                    {
                        allLines[i] = "loadfile \"" + SOAfilename + "\"";
                    }
                    i++;
                }
                // The script on disk keeps its marker lines for the next run: J-Link runs a copy
                // beside it that holds these file names.
                string RunScriptPath = appJdebugPath + "devices\\" + deviceType + "_run.jdebug";
                // WriteAllLines replaces any earlier _run script, so each run starts from the
                // unchanged source script.
                File.WriteAllLines(RunScriptPath, allLines);

                string Arguments;

                Arguments = RunScriptPath;

                // The only argument is the run script path, and the JLink folder is the working
                // directory.
                ProcessStartInfo myProc = new ProcessStartInfo(appPath);

                myProc.WorkingDirectory = appJdebugPath;
                myProc.Arguments = Arguments;
                // Output is redirected so that J-Link's console text can be read and checked for
                // the success markers after the process exits; no window is shown.
                myProc.UseShellExecute = false;
                myProc.CreateNoWindow = true;
                myProc.RedirectStandardOutput = true;
                myProc.RedirectStandardError = true;
                myProc.RedirectStandardInput = true;

                Process myProcess = new Process();
                myProcess.StartInfo = myProc;
                myProcess.Start();

                int pwait = 2000; //2s sleep
                // Integer division sets the number of 2-second polls; for example, a timeout of
                // 40000 ms gives 20 polls, and any remainder under 2 s is dropped.
                int ptimeout = JLINKPROGRAM_TIMEOUTMS / pwait; //40secs
                int i_timer;

                List<String> SerialBuffer = new List<String>();

                for (i_timer = 0; i_timer < ptimeout; i_timer++)
                {
                    // A stop request ends the wait at once with false, without the timeout
                    // message.
                    if (m_StopRequested)
                        return false;

                    // Output is read only once J-Link has exited; while it runs, each poll just
                    // shows a waiting message.
                    if (myProcess.HasExited)
                    {
                        try
                        {
                            bool Check1OK = false;
                            bool Check2OK = false;

                            int OKcount = 0;

                            // Lines are read and shown one by one, and the checks below run after
                            // each line, so success can be returned before the end of the output.
                            while (myProcess.StandardOutput.EndOfStream != true)
                            {
                                SerialBuffer.Add(myProcess.StandardOutput.ReadLine());
                                DisplayMessage(SerialBuffer.Last());
                                // The supply reading is taken from the text after the first eight
                                // characters, which fits a line starting with 'VTref = '. A
                                // trailing V is dropped, and a reading below 2.5 or one that does
                                // not parse fails the step.
                                if (SerialBuffer.Last().Contains("VTref = "))
                                { 
                                    string tmpVolt = SerialBuffer.Last().Substring(8);
                                    if(tmpVolt.EndsWith("V"))
                                    {
                                        tmpVolt = tmpVolt.Remove(tmpVolt.Length - 1);
                                    }
                                    try
                                    {
                                        double vt = Convert.ToDouble(tmpVolt, System.Globalization.CultureInfo.InvariantCulture);
                                        if (vt < 2.5)
                                        {
                                            ErrS = "JLink SOA program error! Please check DUT wiring and supply.";
                                            S.ActiveStep.IRISFailureDescription = ErrS;
                                            DisplayMessage(ErrS);
                                            m_ActiveSession.ActionDetail = ErrS;
                                            this.UpdateDisplay();
                                            return false;
                                        }
                                    }
                                    catch
                                    {
                                        ErrS = "JLink SOA program error! Please check DUT wiring and supply.";
                                        S.ActiveStep.IRISFailureDescription = ErrS;
                                        DisplayMessage(ErrS);
                                        m_ActiveSession.ActionDetail = ErrS;
                                        this.UpdateDisplay();
                                        return false;
                                    }

                                }

                                // Success needs two lines reading exactly O.K. and a line
                                // containing Script processing completed, in any order; once
                                // OKcount reaches 2, Check1OK stays true even if more O.K. lines
                                // follow.
                                if (SerialBuffer.Last() == "O.K.")
                                    OKcount++;

                                if (OKcount == 2)
                                    Check1OK = true;

                                if (SerialBuffer.Last().Contains("Script processing completed"))
                                    Check2OK = true;

                                // If the output ends without both markers the loop polls again;
                                // the exited process has nothing more to read, so the step ends
                                // with the timeout error once the polls run out.
                                if (Check1OK && Check2OK)
                                    return true;

                                //keep form updated
                                Application.DoEvents();
                            }
                        }
                        catch
                        {
                            // An exception while reading standard output leads to standard error
                            // being read and shown, and the step fails without setting the failure
                            // description.
                            while (myProcess.StandardError.EndOfStream != true)
                            {
                                SerialBuffer.Add(myProcess.StandardError.ReadLine());
                                DisplayMessage(SerialBuffer.Last());

                                //keep form updated
                                Application.DoEvents();
                            }
                            return false;
                        }
                    }
                    else
                    {
                        DisplayMessage("Waiting on programming execution...");
                    }

                    // Sleep blocks the UI thread, and DoEvents afterwards lets the form repaint
                    // and register a stop request between polls.
                    Thread.Sleep(pwait);
                    Application.DoEvents();
                }

                // Reached when all polls pass without both success markers, whether J-Link was
                // still running or had exited without them.
                ErrS = "JLink SOA program Timeout ERROR !";
                S.ActiveStep.IRISFailureDescription = ErrS;
                DisplayMessage(ErrS);
                m_ActiveSession.ActionDetail = ErrS;
                this.UpdateDisplay();
                return false;

            }
            catch (Exception ecc)
            {
                // Errors in reading or writing the script or in starting J-Link only show their
                // message here; the step's failure description and ActionDetail are left as they
                // were.
                DisplayMessage(ecc.Message);
                return false;
            }
        }
    }
}
