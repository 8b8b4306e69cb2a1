/*
 * Runs a device self-test for one remote entity from a Caliburn screen and exposes its progress
 * and outcome to the view. ExecuteDiagnosis moves the screen from Start to Testing, hooks the
 * singleton SelfTestClass events and blocks a background task on m_manualReset. TestStarted sizes
 * the run, each TestProgress updates the progress bars and re-arms a watchdog timer, and
 * TestCompleted records the results, writes them as JSON and uploads the file. The event is set by
 * completion, by the watchdog or by closing the screen; the task then unhooks the events and moves
 * to Result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Armonia.RemoteEntitiesList.Models;
using Caliburn.Micro;
using Newtonsoft.Json;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using SelfTest;

namespace Armonia.RemoteEntitiesList.ViewModels
{
    public class AutoDiagnosisViewModel : Screen
    {
        #region Static Fields
        /// <summary>
        /// Watchdog delay in milliseconds (30 s) allowed between two progress events once the test
        /// is reporting steps.
        /// </summary>
        private const int STEP_TIMEOUT = 30 * 1000;
        #endregion
        #region Fields

        /// <summary>
        /// Gate the background task waits on; it is set by completion, by timeout or by closing,
        /// and reset before each run.
        /// </summary>
        [NotNull]
        private readonly ManualResetEvent m_manualReset;

        /// <summary>
        /// Current screen phase; it is changed only through ActualPhase so that the view is
        /// notified.
        /// </summary>
        private Phase m_actualPhase;

        /// <summary>
        /// Count of progress events received since TestStarted; numerator of TotalTestProgress.
        /// </summary>
        private int m_actualStep;

        [NotNull]
        private double m_gpioTestProgress;

        [NotNull]
        private double m_ioTestProgress;

        [NotNull]
        private double m_psuTestProgress;

        private bool m_result;

        /// <summary>
        /// Sum of the step counts of all tests, set by TestStarted; denominator of
        /// TotalTestProgress.
        /// </summary>
        private int m_totalSteps;

        private double m_totalTestProgress;
        /// <summary>
        /// One-shot watchdog: created unarmed, armed for 60 s when the test starts and re-armed by
        /// each progress event; if it fires, onTestsTimeout fails the run.
        /// </summary>
        private Timer m_killingTimer;
        private TestResult m_ioTestResult;
        private TestResult m_gpioTestResult;
        private TestResult m_psuTestResult;

        #endregion

        #region Constructors

        public AutoDiagnosisViewModel([NotNull] RemoteEntityWrapper entity)
        {
            // Only models implementing ISupportAutoDiagnosis can be self-tested; any other model
            // is rejected here, before any state is set.
            if (!(entity.Model is ISupportAutoDiagnosis))
            {
                throw new ArgumentException("Entity model must support ISupportAutoDiagnosis");
            }

            this.Entity = entity;
            m_manualReset = new ManualResetEvent(false);
            m_actualPhase = Phase.Start;
            // The callback-only Timer constructor leaves the timer unarmed until Change is called.
            m_killingTimer = new Timer(onTestsTimeout);
        }
        #endregion

        #region Public Properties

        public Phase ActualPhase
        {
            get => m_actualPhase;
            private set
            {
                if (m_actualPhase == value)
                {
                    return;
                }

                m_actualPhase = value;
                NotifyOfPropertyChange(() => ActualPhase);
                // ActualPhaseIndex is derived from the phase, so it must be raised whenever
                // ActualPhase changes.
                NotifyOfPropertyChange(() => ActualPhaseIndex);
            }
        }

        /// <summary>
        /// Integer form of the phase, by declaration order of the enum: Start 0, Testing 1, Result
        /// 2.
        /// </summary>
        public int ActualPhaseIndex => (int)m_actualPhase;

        public bool Result
        {
            get => m_result;
            private set
            {
                if (m_result == value)
                {
                    return;
                }

                m_result = value;
                NotifyOfPropertyChange(() => Result);
            }
        }

        public double PsuTestProgress
        {
            get => m_psuTestProgress;
            private set
            {
                // Exact double comparison only suppresses a notification when the very same value
                // is set again.
                if (m_psuTestProgress == value)
                {
                    return;
                }

                m_psuTestProgress = value;
                NotifyOfPropertyChange(() => PsuTestProgress);
            }
        }
        /// <summary>
        /// Status vari test 
        /// </summary>
        public TestResult PsuTestResult
        {
            get => m_psuTestResult;
            private set
            {
                if (m_psuTestResult == value)
                {
                    return;
                }

                m_psuTestResult = value;
                NotifyOfPropertyChange(() => PsuTestResult);
            }
        }

        public double GPIOTestProgress
        {
            get => m_gpioTestProgress;
            private set
            {
                if (m_gpioTestProgress == value)
                {
                    return;
                }

                m_gpioTestProgress = value;
                NotifyOfPropertyChange(() => GPIOTestProgress);
            }
        }
        /// <summary>
        /// Status vari test 
        /// </summary>
        public TestResult GPIOTestResult
        {
            get => m_gpioTestResult;
            private set
            {
                if (m_gpioTestResult == value)
                {
                    return;
                }

                m_gpioTestResult = value;
                NotifyOfPropertyChange(() => GPIOTestResult);
            }
        }

        public double IOTestProgress
        {
            get => m_ioTestProgress;
            private set
            {
                if (m_ioTestProgress == value)
                {
                    return;
                }

                m_ioTestProgress = value;
                NotifyOfPropertyChange(() => IOTestProgress);
            }
        }
        /// <summary>
        /// Status vari test 
        /// </summary>
        public TestResult IOTestResult
        {
            get => m_ioTestResult;
            private set
            {
                if (m_ioTestResult == value)
                {
                    return;
                }

                m_ioTestResult = value;
                NotifyOfPropertyChange(() => IOTestResult);
            }
        }

        public double TotalTestProgress
        {
            get => m_totalTestProgress;
            private set
            {
                if (m_totalTestProgress == value)
                {
                    return;
                }

                m_totalTestProgress = value;
                NotifyOfPropertyChange(() => TotalTestProgress);
            }
        }

        [NotNull]
        public RemoteEntityWrapper Entity { get; }

        #endregion

        /// <summary>
        /// Watchdog callback, run on a thread-pool thread: it marks the run failed and releases the
        /// waiting task, which then unhooks the events and shows Result. Per-test results already
        /// recorded keep their values.
        /// </summary>
        private void onTestsTimeout (object state)
        {
            this.Result = false;
            m_manualReset.Set();
        }
        #region Private Methods

        /// <summary>
        /// Raised by SelfTestClass when the run ends; it copies the overall and per-test results,
        /// releases the waiting task and stores a JSON record of the run.
        /// </summary>
        private void Instance_TestCompleted(object sender, TestCompletedEventArgs e)
        {
            Result = e.Result;

            TestResult testResult;
            // A missing key leaves that per-test result unchanged. TestType.IO feeds the GPIO
            // result and TestType.IO14 feeds the IO result, matching the progress mapping in
            // Instance_TestProgress.
            if (e.SlotExecutionStatus.TryGetValue(TestType.PS, out testResult))
            {
                PsuTestResult = testResult;
            }

            if (e.SlotExecutionStatus.TryGetValue(TestType.IO, out testResult))
            {
                GPIOTestResult = testResult;
            }

            if (e.SlotExecutionStatus.TryGetValue(TestType.IO14, out testResult))
            {
                IOTestResult = testResult;
            }

            // Disarm the watchdog once the run has ended; otherwise its tick would set Result to
            // false after a real completion.
            m_killingTimer.Change(Timeout.Infinite, Timeout.Infinite);
            // The waiting task is released here, before the file is written, so the phase can
            // already switch to Result while the record is still being saved.
            m_manualReset.Set();

            var selfTestResults = new SelfTestResult
            {
                DeviceModel = Entity.Model.UniqueId,
                DeviceSerial = Entity.Serial,
                TestDate = DateTime.Now,
                Result = e.Result,
                Measurements = e.Measurements,
                FailureReason = e.FailureDescription,
                FailureException = e.FailureException.GetLogMessage(),
            };


            var json = JsonConvert.SerializeObject(selfTestResults);

            // Records go to a SelfTestResults folder under the application data directory, which
            // is created if it does not exist.
            var appDataDirectory = IoC.Get<IApplicationInfo>().AppDataDirectory;
            var folder = Path.Combine(appDataDirectory, "SelfTestResults");
            DalroVio.IO.Directory.Ensure(folder);

            // The name joins model, serial and local time, e.g. model M and serial 42 give M_42_
            // followed by the timestamp, with hyphens in place of the colons that Windows file
            // names do not allow.
            var fileName = Path.Combine(folder, $"{selfTestResults.DeviceModel}_{selfTestResults.DeviceSerial}_{selfTestResults.TestDate:yyyy-MM-ddTHH-mm-ss}.json");

            File.WriteAllText(fileName, json);
            // The path of the written file is handed to the plugin for upload.
            RemoteEntitiesListPlugin.UploadSelfTest(fileName);
        }

        /// <summary>
        /// Called once per executed step: it keeps the run alive and updates both the overall and
        /// the per-test progress.
        /// </summary>
        private void Instance_TestProgress(object sender, TestProgressEventArgs e)
        {
            // Each step restarts the 30 s watchdog, so a run is aborted only when a single step
            // stalls beyond that delay.
            m_killingTimer.Change(STEP_TIMEOUT, Timeout.Infinite);

            m_actualStep++;
            // Example: with tests of 5, 10 and 5 steps, m_totalSteps is 20, and after the 7th
            // event the total is 0.35. If TestStarted never fired, m_totalSteps is 0 and the
            // double division gives infinity rather than throwing.
            TotalTestProgress = (double)m_actualStep / m_totalSteps;

            // Per-test fraction from the step the test reports, e.g. step 3 of 10 gives 0.3; the
            // cast avoids integer division, which would show 0 until the last step.
            var currentProgress = (double)e.TestInfo.RunningStep / e.TestInfo.Steps;

            // Test types other than the three listed only advance the total.
            switch (e.TestInfo.Type)
            {
                case TestType.PS:
                    PsuTestProgress = currentProgress;
                    break;

                case TestType.IO:
                    GPIOTestProgress = currentProgress;
                    break;

                case TestType.IO14:
                    IOTestProgress = currentProgress;
                    break;
            }
        }

        /// <summary>
        /// Sizes the run from the list of tests about to execute and restarts the step count.
        /// </summary>
        private void Instance_TestStarted(object sender, TestStartedEventArgs e)
        {
            m_totalSteps = e.ProgressSelfTest.Sum(x => x.Steps);
            m_actualStep = 0;
        }
        #endregion

        #region Overrides of PropertyChangedBase

        /// <summary>
        /// Only a real close tears the test down; a plain deactivation leaves it running.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {

            if (close)
            {
                // Releases a task still waiting in ExecuteDiagnosis so it can unhook the events
                // and finish.
                m_manualReset.Set();
                m_killingTimer.Change(Timeout.Infinite, Timeout.Infinite);

                SelfTestClass.Instance.TestStarted -= Instance_TestStarted;
                SelfTestClass.Instance.TestProgress -= Instance_TestProgress;
                SelfTestClass.Instance.TestCompleted -= Instance_TestCompleted;

                SelfTestClass.Instance.StopExecution();
            }

            base.OnDeactivate(close);
        }

        #endregion

        /// <summary>
        /// Stops any running test before asking the screen to close.
        /// </summary>
        public void SignalClose()
        {
            SelfTestClass.Instance.StopExecution();
            TryClose();
        }

        #region Commands

        /// <summary>
        /// Closing is allowed only before a test starts; during Testing StopTest applies, and in
        /// Result Close applies.
        /// </summary>
        public void Cancel()
        {
            if (ActualPhase != Phase.Start)
            {
                return;
            }

            TryClose();
        }

        /// <summary>
        /// Returns true when the preliminary check for this device's address, serial and model
        /// returns false.
        /// </summary>
        public bool CheckDeviceForHardwareFault()
        {
            return !SelfTestClass.Instance.GetPreliminaryCheck(Entity.CommunicationAddress.Address, Entity.Serial, Entity.Model.UniqueId);
        }

        public void Close()
        {
            if (ActualPhase != Phase.Result)
            {
                return;
            }

            TryClose();
        }

        /// <summary>
        /// Starts the run on a background task, so the UI thread stays free while that task blocks
        /// until the run ends.
        /// </summary>
        public void ExecuteDiagnosis()
        {
            if (ActualPhase != Phase.Start)
            {
                return;
            }

            ActualPhase = Phase.Testing;
            Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        // Removing before adding keeps each handler subscribed only once, even if
                        // an earlier run left it attached.
                        SelfTestClass.Instance.TestStarted -= Instance_TestStarted;
                        SelfTestClass.Instance.TestStarted += Instance_TestStarted;

                        SelfTestClass.Instance.TestProgress -= Instance_TestProgress;
                        SelfTestClass.Instance.TestProgress += Instance_TestProgress;

                        SelfTestClass.Instance.TestCompleted -= Instance_TestCompleted;
                        SelfTestClass.Instance.TestCompleted += Instance_TestCompleted;
                        
                        // Reset before StartTest, so a signal left over from an earlier run does
                        // not release the wait at once.
                        m_manualReset.Reset();
                        SelfTestClass.Instance.StartTest(Entity.CommunicationAddress.Address, Entity.Serial, Entity.Model.UniqueId);

                        // The first window is 60 s, longer than STEP_TIMEOUT, until the first
                        // progress event switches to the per-step delay.
                        m_killingTimer.Change(60000, Timeout.Infinite);

                        // Blocks this background thread until completion, timeout or close sets
                        // the event.
                        m_manualReset.WaitOne(Timeout.Infinite);
                    }
                    catch (Exception e)
                    {
                        // The failure is recorded for the view and then rethrown; the task from
                        // StartNew is not kept, so the rethrow only faults that task.
                        Result = false;
                        Console.WriteLine(e);
                        throw;
                    }
                    finally
                    {
                        // Runs on every exit path: it disarms the watchdog, unhooks all three
                        // handlers and shows the Result phase.
                        m_killingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        SelfTestClass.Instance.TestStarted -= Instance_TestStarted;
                        SelfTestClass.Instance.TestProgress -= Instance_TestProgress;
                        SelfTestClass.Instance.TestCompleted -= Instance_TestCompleted;

                        ActualPhase = Phase.Result;
                    }
                });
        }

        /// <summary>
        /// Asks the library to stop. The timer is disarmed here, so the waiting task resumes only
        /// when TestCompleted fires or the screen is closed.
        /// </summary>
        public void StopTest()
        {
            if (ActualPhase != Phase.Testing)
            {
                return;
            }

            SelfTestClass.Instance.StopExecution();

            m_killingTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Screen states in order: before a test, while it runs, and after it has ended.
        /// </summary>
        public enum Phase
        {
            Start,

            Testing,

            Result
        }

        #endregion
    }
}
