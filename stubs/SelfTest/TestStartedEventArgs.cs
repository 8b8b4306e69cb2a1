// Stand-in for the SelfTest device-test library: raised when a test run starts, with the slots it runs.
using System;
using System.Collections.Generic;

namespace SelfTest
{
    public class TestStartedEventArgs : EventArgs
    {
        public TestStartedEventArgs(List<TestInfo> progressSelfTest)
        {
            ProgressSelfTest = progressSelfTest;
        }

        public List<TestInfo> ProgressSelfTest { get; }
    }
}
