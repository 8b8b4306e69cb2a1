/*
 * Programs a DSP over J-Link for one burn-in step. It splits the step's command string into a CPU
 * name and three image paths, then copies that CPU's .jdebug script with its loadfile lines
 * pointed at those paths. It runs Jlink.exe hidden on the copy and polls every two seconds until
 * the timeout. Once the tool has exited, it reads the tool's output and fails on a low or
 * unreadable VTref. It succeeds only after two "O.K." lines and a script-completion line.
 */
using DalroVio.Audio.Test.Measurement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    partial class BurnInManager
    {
        #region JLINK
        /// <summary>
        /// Returns true only when the J-Link output shows a good connection and a finished script;
        /// reads the stop flag and writes failure text to S.ActiveStep and m_ActiveSession.
        /// </summary>
        public bool DoMEZZO_DSPJLinkProgram(BurnInSession S)
        {
            // Commas and pipes both separate fields, so "a,CPU|boot,fw,primer" yields five
            // entries; index 0 is not read here.
            string[] commanSplitted = S.ActiveStep.CommandString.Split(',', '|');
            string msg = "";
            // Indexes 1 to 4 are read below, so fewer than five fields would throw
            // IndexOutOfRangeException.
            if (commanSplitted.Length < 5)
            {
                msg = "JLink DSP command string uncompleted";
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
            string JLINKPath = System.Windows.Forms.Application.StartupPath + @"\PTEAddOn\JLink\Jlink.exe";
            string JLINKWorkingPath = System.Windows.Forms.Application.StartupPath + @"\PTEAddOn\JLink\";
            string CPU = commanSplitted[1];
            string DSPBootPath = commanSplitted[2];
            string DSPFWPath = commanSplitted[3];
            string DSPPrimerPath = commanSplitted[4];
            msg = "J-Link DSP programming  ... [" + CPU + "][" + DSPBootPath + "][" + DSPFWPath + "][" + DSPPrimerPath + "]";
            DisplayMessage(msg);
            m_ActiveSession.ActionDetail = msg;
            UpdateDisplay();

            try
            {
                // The template script is chosen by the CPU field, e.g. CPU "X" reads
                // devices\X.jdebug under the J-Link folder.
                string ComamndScript = JLINKWorkingPath + "devices\\" + CPU + ".jdebug";
                string[] content;
                if (System.IO.File.Exists(ComamndScript))
                {
                    content = System.IO.File.ReadAllLines(ComamndScript);
                }
                else
                {
                    msg = "JLink DSP ComamndScript file not found!";
                    S.ActiveStep.IRISFailureDescription = msg;
                    DisplayMessage(msg);
                    m_ActiveSession.ActionDetail = msg;
                    UpdateDisplay();
                    return false;
                }
                // rig tracks the current index because foreach cannot assign to its loop variable;
                // writing array elements during the loop is allowed for arrays.
                int rig = 0;
                foreach (string line in content)
                {
                    // DspBoot must be tested first, since a "DspBoot" line also contains "Dsp" and
                    // would otherwise get the firmware path.
                    if ((line.Contains("loadfile")) && (line.Contains("DspBoot")))
                    {
                        content[rig] = "loadfile \"" + DSPBootPath + "\"";
                    }
                    else if ((line.Contains("loadfile")) && (line.Contains("Dsp")))
                    {
                        content[rig] = "loadfile \"" + DSPFWPath + "\"";
                    }
                    else if (line.Contains("loadfile"))
                    {
                        // Only "primer" or "Primer" are matched; any other loadfile line is kept
                        // unchanged.
                        if ((line.Contains("primer")) || (line.Contains("Primer")))
                        {
                            content[rig] = "loadfile \"" + DSPPrimerPath + "\"";
                        }
                    }
                    rig++;
                }

                // The script keeps its marker lines for the next run: J-Link runs a copy beside it
                // that holds the paths of this step.
                string RunScript = JLINKWorkingPath + "devices\\" + CPU + "_run.jdebug";
                // WriteAllLines replaces any _run script left by an earlier step.
                System.IO.File.WriteAllLines(RunScript, content);

                string arguments = RunScript;
                var JLINKProcessStartInfo = new System.Diagnostics.ProcessStartInfo(JLINKPath);
                JLINKProcessStartInfo.WorkingDirectory = JLINKWorkingPath;
                JLINKProcessStartInfo.Arguments = arguments;
                JLINKProcessStartInfo.UseShellExecute = false;
                JLINKProcessStartInfo.CreateNoWindow = true;
                // Standard output and standard error are redirected so the tool's text can be
                // parsed below.
                JLINKProcessStartInfo.RedirectStandardOutput = true;
                JLINKProcessStartInfo.RedirectStandardError = true;
                JLINKProcessStartInfo.RedirectStandardInput = true;

                // Init the process object and set the parameters we need to run the tool in the background
                var process = new System.Diagnostics.Process();
                process.StartInfo = JLINKProcessStartInfo;
                process.Start();
                int sleepAmount = 2000;
                // 40000 / 2000 gives 20 polls, so the tool gets about 40 seconds in total.
                int waitingCounter = JLINKPROGRAM_TIMEOUTMS / sleepAmount;
                List<string> streamReader = new List<string>();
                for (int i = 0; i < waitingCounter; i++)
                {
                    // A stop request returns false without setting a failure description.
                    if (m_StopRequested == true) { return false; }
                    // Output is read only after the tool exits; while it runs, only a waiting
                    // message is shown.
                    if (process.HasExited)
                    {
                        try
                        {
                            Boolean isConnected = false, scriptProcessed = false;
                            int okCounter = 0;
                            // Each line is checked as soon as it is read, so a bad VTref ends the
                            // method before later lines are read.
                            while (process.StandardOutput.EndOfStream == false)
                            {
                                streamReader.Add(process.StandardOutput.ReadLine());
                                DisplayMessage(streamReader.Last());
                                if (streamReader.Last().Contains("VTref = "))
                                {
                                    // Substring(8) removes the first eight characters, e.g. "VTref
                                    // = 3.300V" becomes "3.300V", then "3.300", which parses to
                                    // 3.3 and passes.
                                    string vtrefString = streamReader.Last().Substring(8);
                                    if (vtrefString.EndsWith("V"))
                                    {
                                        vtrefString = vtrefString.Remove(vtrefString.Length - 1);
                                    }
                                    try
                                    {
                                        // The invariant culture makes '.' the decimal separator
                                        // whatever the PC's regional settings.
                                        double vtref = Convert.ToDouble(vtrefString, System.Globalization.CultureInfo.InvariantCulture);
                                        // A target reference below 2.5 V is reported as a wiring
                                        // or supply problem.
                                        if (vtref < 2.5)
                                        {
                                            msg = "JLink DSP program error! Please check DUT wiring and supply.";
                                            S.ActiveStep.IRISFailureDescription = msg;
                                            DisplayMessage(msg);
                                            m_ActiveSession.ActionDetail = msg;
                                            UpdateDisplay();
                                            return false;
                                        }
                                    }
                                    catch
                                    {
                                        // Text that cannot be parsed as a number gets the same
                                        // wiring and supply message as a low voltage.
                                        msg = "JLink DSP program error! Please check DUT wiring and supply.";
                                        S.ActiveStep.IRISFailureDescription = msg;
                                        DisplayMessage(msg);
                                        m_ActiveSession.ActionDetail = msg;
                                        UpdateDisplay();
                                        return false;
                                    }

                                }
                                // Only lines that are exactly "O.K." count; isConnected is never
                                // reset, so a third "O.K." leaves it true.
                                if (streamReader.Last() == "O.K.") { okCounter++; }
                                if (okCounter == 2) { isConnected = true; }
                                if (streamReader.Last().Contains("Script processing completed")) { scriptProcessed = true; }
                                // The two flags can be set in either order; success comes on the
                                // first line where both are true.
                                if (isConnected && scriptProcessed)
                                {
                                    return true;
                                }
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        catch
                        {
                            // Any exception while reading standard output dumps standard error and
                            // returns false without setting a failure description.
                            while (process.StandardError.EndOfStream == false)
                            {
                                streamReader.Add(process.StandardError.ReadLine());
                                DisplayMessage(streamReader.Last());
                                System.Windows.Forms.Application.DoEvents();
                            }
                            return false;
                        }
                    }
                    else
                    {
                        DisplayMessage("Waiting on programming execution...");
                    }
                    // If the output ends without success, the loop keeps polling; the stream is
                    // already at its end, so the run reaches the timeout message.
                    Thread.Sleep(sleepAmount);
                    System.Windows.Forms.Application.DoEvents();
                }
                msg = "JLink DSP program Timeout ERROR !";
                S.ActiveStep.IRISFailureDescription = msg;
                DisplayMessage(msg);
                m_ActiveSession.ActionDetail = msg;
                UpdateDisplay();
                return false;
            }
            catch(Exception ex)
            {
                // Exceptions such as a failed write or start are only displayed, and the step's
                // failure description is left as it was.
                DisplayMessage(ex.Message);
                return false;
            }
        }
        #endregion

    }
}
