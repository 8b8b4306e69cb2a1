namespace DalroVio.Audio.Extensions.SystemList.Scheduler
{
    /// <summary>
    /// Repeat mode of a scheduled <see cref="Task"/>; stored in the task as a one-letter code.
    /// </summary>
    public enum TaskMode
    {
        None,
        Daily,
        Weekly
    }
}
