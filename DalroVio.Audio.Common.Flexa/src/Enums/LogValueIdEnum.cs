namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Id of a logged value, carried as the number the device gives it; a GetLogsCommand filters
    /// on a list of them.
    /// </summary>
    public enum LogValueIdEnum
    {
    }
}
