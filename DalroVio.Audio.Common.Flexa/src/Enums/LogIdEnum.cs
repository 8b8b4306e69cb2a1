namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Id of a device log entry, carried as the number the device gives it; a GetLogsCommand
    /// filters on a list of them and the log tables show them by value.
    /// </summary>
    public enum LogIdEnum
    {
    }
}
