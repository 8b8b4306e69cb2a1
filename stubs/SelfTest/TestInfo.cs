// Stand-in for the SelfTest device-test library: the progress of one test slot.
namespace SelfTest
{
    public class TestInfo
    {
        public TestInfo(TestType type, int steps)
        {
            Type = type;
            Steps = steps;
        }

        public TestType Type { get; }

        public int Steps { get; }

        public int RunningStep { get; set; }
    }
}
