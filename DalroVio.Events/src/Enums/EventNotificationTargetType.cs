namespace DalroVio.Events.Enums
{
    /// <summary>
    /// A recipient of the project only, or one kept for every project (saved to the targets store).
    /// </summary>
    public enum EventNotificationTargetType
    {
        Project = 0,
        Global = 1
    }
}
