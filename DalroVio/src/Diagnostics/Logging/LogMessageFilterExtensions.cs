/*
 * A message type passes a filter when they share at least one set bit.
 */
namespace DalroVio.Diagnostics.Logging
{
    public static class LogMessageFilterExtensions
    {
        public static bool Allows(this LogMessageFilter filter, LogMessageType messageType)
        {
            return ((ushort)messageType & (ushort)filter) != 0;
        }
    }
}
