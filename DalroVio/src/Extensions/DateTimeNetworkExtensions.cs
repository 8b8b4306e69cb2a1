namespace DalroVio.Extensions
{
    /// <summary>
    /// Deadlines are kept to the millisecond.
    /// </summary>
    public static class DateTimeNetworkExtensions
    {
        /// <summary>
        /// The instant with its sub-millisecond ticks dropped.
        /// </summary>
        public static DateTime RoundToMilliseconds(this DateTime current)
        {
            return new DateTime(current.Ticks - (current.Ticks % TimeSpan.TicksPerMillisecond), current.Kind);
        }
    }
}
