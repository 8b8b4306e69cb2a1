/*
 * Runs a configured suite of automatic tests against the host application and ends the process
 * with an exit code that reports the result. The constructor records the start time and loads the
 * JSON configuration. SetHost must then be called once, before the host raises StartupCompleted.
 * When that event fires, the boot time is checked and the test rounds start on a background task.
 * Each round runs every test through BeforeExecuteTest, ExecuteTest, AfterExecuteTest and
 * ValidateTest, counts passes and failures, and repeats up to Repeat times. A shortfall of passing
 * rounds or a slow boot gives exit code 1 and copies the log into an error report.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Armonia.AutoTest.TestConfiguration;
using Armonia.Common.Services;
using Armonia.Model;
using Armonia.UI.Shell;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Audio.Projects.Interfaces;

namespace Armonia.AutoTest
{
    public class AutoTester
    {
        /// <summary>
        /// Boot time is measured from this moment, so creating the tester later than process start
        /// shortens the measured boot time.
        /// </summary>
        private readonly DateTime m_startTime;
        /// <summary>
        /// Set only by the startup handler and read at the end, where it forces exit code 1 even
        /// when every test round passed.
        /// </summary>
        private bool m_bootTimeout;
        private AutoTesterConfiguration m_currentConfiguration;
        private Host m_host;

        public AutoTester(string configPath)
        {
            m_startTime = DateTime.Now;
            AutoTestLogger.GetInstance().AddLog("AutoTest started!", LogMessageType.Debug);
            // Must run before the next line, because it is what fills m_currentConfiguration.
            loadTests(configPath);
            AutoTestLogger.GetInstance().IsVerbose = m_currentConfiguration.Verbose;
        }

        private void m_host_StartupCompleted(object sender, EventArgs e)
        {
            var enTime = DateTime.Now;
            var bootTime = (enTime - m_startTime).TotalSeconds;
            // Example: a boot of 45.2 s against a MaxBootTime of 40 sets the flag, but the tests
            // still run; a slow boot is only logged here and reported at the end.
            if (bootTime > m_currentConfiguration.MaxBootTime)
            {
                m_bootTimeout = true;
                AutoTestLogger.GetInstance().AddLog(
                    string.Format("Startup completed in {0}! Max boot time: {1}", bootTime,
                        m_currentConfiguration.MaxBootTime), LogMessageType.Error);
            }
            else
                AutoTestLogger.GetInstance().AddLog(string.Format("Startup completed in {0}", bootTime),
                    LogMessageType.Debug);
            // Runs the suite off the thread that raised the event, so the many Thread.Sleep calls
            // below do not block it.
            Task.Factory.StartNew(ExecuteAutomaicTests);
        }

        private void ExecuteAutomaicTests()
        {
            var logPath = AutoTestLogger.GetInstance().LogPath;
            var errorLogPath = Path.Combine(Path.GetDirectoryName(logPath), "AutoTestErrorReport.log");
            // Clears any report left by an earlier run; this also keeps the File.Copy below, which
            // does not overwrite, from failing.
            File.Delete(errorLogPath);
            IoC.Get<IShell>().IsAutoTestRunning = true;
            IoC.Get<IAudioSystemManagementService>().SetAutoSaveTimer(TimeSpan.Zero);
            Thread.Sleep(TimeSpan.FromSeconds(m_currentConfiguration.IdleTime));
            var totalSuccessCount = 0;
            try
            {
                for (var i = 0; i < m_currentConfiguration.Repeat; i++)
                {
                    var successCount = 0;
                    var skipCount = 0;
                    foreach (var currentTest in m_currentConfiguration.TestList)
                    {
                        if (currentTest.Skip)
                        {
                            skipCount++;
                            AutoTestLogger.GetInstance().AddLog(string.Format("Test {0} skipped.", currentTest.Type),
                                LogMessageType.Debug);
                            continue;
                        }
                        var currentSuccess = 0;
                        // Attempts stop at MinimumSuccess passes or after Repeat attempts.
                        // Example: with Repeat 5 and MinimumSuccess 2, passes on attempts 1 and 3
                        // end the loop after attempt 3.
                        for (var j = 0; j < currentTest.Repeat; j++)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(currentTest.WaitBeforeExecution));
                            AutoTestLogger.GetInstance().AddLog(string.Format("Test {0} started!", currentTest.Type),
                                LogMessageType.Debug);
                            // When this returns false, the other three steps are skipped and
                            // control falls through to the failure log.
                            if (currentTest.BeforeExecuteTest(m_host))
                            {
                                // StartTime and EndTime bracket only ExecuteTest. AfterExecuteTest
                                // runs before ValidateTest, so validation sees the state after
                                // cleanup.
                                currentTest.StartTime = DateTime.Now;
                                currentTest.ExecuteTest(m_host);
                                currentTest.EndTime = DateTime.Now;
                                currentTest.AfterExecuteTest(m_host);
                                if (currentTest.ValidateTest(m_host))
                                {
                                    currentSuccess++;
                                    AutoTestLogger.GetInstance().AddLog(
                                        string.Format("Test {0} succeded in {1}!", currentTest.Type, currentTest.Duration),
                                        LogMessageType.Debug);
                                    if (currentSuccess >= currentTest.MinimumSuccess)
                                        break;
                                    // Skips the failure log. That log is reached only when
                                    // BeforeExecuteTest or ValidateTest returns false.
                                    continue;
                                }
                            }
                            AutoTestLogger.GetInstance().AddLog(
                                string.Format("Test {0} failed in {1}!", currentTest.Type, currentTest.Duration),
                                LogMessageType.Error);
                        }
                        if (currentSuccess >= currentTest.MinimumSuccess)
                            successCount++;
                        else if (currentTest.StopOnFail || m_currentConfiguration.StopOnFail)
                        {
                            AutoTestLogger.GetInstance().AddLog("Forced auto tests stop.", LogMessageType.Error);

                            break;
                        }
                    }
                    // Despite its name, this is the failed count: every test neither skipped nor
                    // passed. Example: 10 tests, 2 skipped, 6 passed gives 2, including any not
                    // reached.
                    var totalTest = m_currentConfiguration.TestList.Count - (skipCount + successCount);
                    AutoTestLogger.GetInstance().AddLog(
                        string.Format("Total tests: {0} - Succeded: {1} - Failed: {2} - Skipped: {3}",
                            m_currentConfiguration.TestList.Count, successCount, totalTest, skipCount),
                        LogMessageType.Debug);
                    Thread.Sleep(TimeSpan.FromSeconds(3));
                    // A round passes only with zero failures. Rounds stop early once
                    // MinimumSuccess rounds have passed, and the summary below then counts the
                    // unrun rounds as failed.
                    if (totalTest <= 0)
                    {
                        totalSuccessCount++;
                        if (totalSuccessCount >= m_currentConfiguration.MinimumSuccess)
                            break;
                        continue;
                    }
                    // With the global StopOnFail, the first failing round ends all repetitions.
                    if (m_currentConfiguration.StopOnFail)
                    {
                        AutoTestLogger.GetInstance().AddLog("Forced all auto tests stop.", LogMessageType.Error);
                        break;
                    }
                }
                if (m_bootTimeout)
                    AutoTestLogger.GetInstance().AddLog("Boot time test failed!", LogMessageType.Error);
                AutoTestLogger.GetInstance().AddLog(
                    string.Format("Total repeat: {0} - Succeded: {1} - Failed: {2}", m_currentConfiguration.Repeat,
                        totalSuccessCount, m_currentConfiguration.Repeat - totalSuccessCount), LogMessageType.Debug);
            }
            catch (Exception e)
            {
                AutoTestLogger.GetInstance().AddLog(e.GetFullTraceString(), LogMessageType.Error);
                // Puts the run below any MinimumSuccess of zero or more, so an exception gives
                // exit code 1.
                totalSuccessCount = -1;
            }

            Thread.Sleep(TimeSpan.FromSeconds(3));
            var errorLevel = 0;
            if (totalSuccessCount < m_currentConfiguration.MinimumSuccess || m_bootTimeout)
            {
                File.Copy(logPath, errorLogPath);
                errorLevel = 1;
            }

            Thread.Sleep(TimeSpan.FromSeconds(3));
            IoC.Get<IShell>().IsAutoTestRunning = false;

            // Terminates the whole process, host included, with 0 for success or 1 for failure.
            Environment.Exit(errorLevel);
        }

        private void loadTests(string configPath)
        {
            // Reads the whole file. JsonBaseTestConverter is passed so the deserializer can build
            // the test list entries.
            using (var sr = new StreamReader(configPath))
            {
                var json = sr.ReadToEnd();
                m_currentConfiguration = JsonConvert.DeserializeObject<AutoTesterConfiguration>(json,
                    new JsonBaseTestConverter());
            }
        }

        public void SetHost(Host host)
        {
            // Only one host may be registered. A second call throws and leaves the first
            // subscription in place.
            if (m_host != null)
                throw new Exception("Host application already registered!");
            m_host = host;
            m_host.StartupCompleted += m_host_StartupCompleted;
        }
    }
}
