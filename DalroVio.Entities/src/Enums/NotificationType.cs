namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Kind of a notification shown to the user.
    /// </summary>
    public enum NotificationType
    {
        Info,
        Warning,
        Error,

        // Kinds other versions show: a low-priority notice and a good-news one (never stored,
        // sent or turned into a number; only shown and given a timeout).
        Verbose,
        Positive
    }
}
