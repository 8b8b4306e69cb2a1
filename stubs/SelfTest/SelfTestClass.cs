// Stand-in for the SelfTest device-test library's runner (one shared instance). The real library
// runs the power-supply, GPIO and IO tests on the amplifier at the given address; no device is
// reachable here, so the preliminary check does not pass and a started test ends at once as
// failed, with every slot not executed and the failure stated.
using System;
using System.Collections.Generic;

namespace SelfTest
{
    public class SelfTestClass
    {
        private static readonly SelfTestClass m_instance = new SelfTestClass();

        private SelfTestClass()
        {
        }

        public static SelfTestClass Instance => m_instance;

        public event EventHandler<TestStartedEventArgs> TestStarted;

        public event EventHandler<TestProgressEventArgs> TestProgress;

        public event EventHandler<TestCompletedEventArgs> TestCompleted;

        /// <summary>
        /// Whether the device at the address is fit to be tested; no device is reachable here.
        /// </summary>
        public bool GetPreliminaryCheck(object address, string serial, string modelId)
        {
            return false;
        }

        public void StartTest(object address, string serial, string modelId)
        {
            var slots = new List<TestInfo>();
            TestStarted?.Invoke(this, new TestStartedEventArgs(slots));

            var status = new Dictionary<TestType, TestResult>();
            foreach (TestType type in Enum.GetValues(typeof(TestType)))
            {
                status[type] = TestResult.NotExecuted;
            }

            var failure = new InvalidOperationException($"The device {modelId} {serial} at {address} cannot be reached for a self-test.");
            TestCompleted?.Invoke(this, new TestCompletedEventArgs(false, status, new List<MeasurementSelf>(), failure.Message, failure));
        }

        public void StopExecution()
        {
            // Nothing runs past StartTest here, so there is nothing to stop.
        }
    }
}
