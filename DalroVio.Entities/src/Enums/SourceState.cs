namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// State of an audio source; Free is a source not yet taken into use (unconfigured).
    /// </summary>
    public enum SourceState
    {
        Free
    }
}
