// Stand-in for the SelfTest device-test library: raised when a test run ends.
using System;
using System.Collections.Generic;

namespace SelfTest
{
    public class TestCompletedEventArgs : EventArgs
    {
        public TestCompletedEventArgs(bool result, Dictionary<TestType, TestResult> slotExecutionStatus, List<MeasurementSelf> measurements,
            string failureDescription, Exception failureException)
        {
            Result = result;
            SlotExecutionStatus = slotExecutionStatus;
            Measurements = measurements;
            FailureDescription = failureDescription;
            FailureException = failureException;
        }

        public bool Result { get; }

        public Dictionary<TestType, TestResult> SlotExecutionStatus { get; }

        public List<MeasurementSelf> Measurements { get; }

        public string FailureDescription { get; }

        public Exception FailureException { get; }
    }
}
