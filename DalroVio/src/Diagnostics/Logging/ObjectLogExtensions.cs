namespace DalroVio.Diagnostics.Logging
{
    /// <summary>
    /// Trace lines written on behalf of an object: the text is prefixed with the object's type name.
    /// </summary>
    public static class ObjectLogExtensions
    {
        public static void NetworkTrace(this object source, string message)
        {
            LogManager.WriteNetworkTrace($"[{source?.GetType().Name}] {message}");
        }

        public static void Trace(this object source, string message)
        {
            LogManager.WriteTrace($"[{source?.GetType().Name}] {message}");
        }
    }
}
