namespace DalroVio.Windows.InstanceAware
{
    /// <summary>
    /// Outcome of <see cref="BaseInstanceAwareHandler.Initialize"/>.
    /// </summary>
    public enum InstanceInitializationResult
    {
        FirstInstanceInitialized,
        PriorInstanceNotified,
        PriorInstanceNotifyFailed
    }
}
