/*
 * Log levels ordered by rising severity, from Trace at 0 to Fatal at 5.
 */
namespace DalroVio.Wrapper.Audinate.Enums
{
    public enum NativeLogLevel
    {
        Trace = 0,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
