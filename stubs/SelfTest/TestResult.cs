// Stand-in for the SelfTest device-test library: the result of one test slot.
// Values not given by the sources: numbered in the order the callers first name them.
namespace SelfTest
{
    public enum TestResult
    {
        Failed,
        NotExecuted,
        Succeded,
    }
}
