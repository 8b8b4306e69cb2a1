// Stand-in for the SelfTest device-test library: the test slots (power supply, GPIO, 14-pin IO).
// Values not given by the sources: numbered in the order the callers first name them.
namespace SelfTest
{
    public enum TestType
    {
        PS,
        IO,
        IO14,
    }
}
