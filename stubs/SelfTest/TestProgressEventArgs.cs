// Stand-in for the SelfTest device-test library: raised after each step of a test slot.
using System;

namespace SelfTest
{
    public class TestProgressEventArgs : EventArgs
    {
        public TestProgressEventArgs(TestInfo testInfo)
        {
            TestInfo = testInfo;
        }

        public TestInfo TestInfo { get; }
    }
}
