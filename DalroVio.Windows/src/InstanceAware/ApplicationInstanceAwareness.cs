namespace DalroVio.Windows.InstanceAware
{
    /// <summary>
    /// Scope of the single-instance rule: Client keeps one instance per user session ("Local\\"
    /// names), Host one instance per machine ("Global\\" names).
    /// </summary>
    public enum ApplicationInstanceAwareness
    {
        Client,
        Host
    }
}
