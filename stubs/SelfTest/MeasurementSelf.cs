// Stand-in for the SelfTest device-test library: one measurement a test took on the device. The
// callers only store and serialize the list, so it holds no members of its own.
namespace SelfTest
{
    public class MeasurementSelf
    {
    }
}
