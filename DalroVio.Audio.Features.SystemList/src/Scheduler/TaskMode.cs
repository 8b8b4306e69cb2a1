namespace DalroVio.Audio.Features.SystemList.Scheduler
{
    /// <summary>
    /// Repeat mode of a scheduled <see cref="Task"/>; kept in the task as a one-letter code.
    /// </summary>
    public enum TaskMode
    {
        None,
        Daily,
        Weekly
    }
}
