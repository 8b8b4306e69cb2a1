namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: the device has diagnostics.
    /// </summary>
    public interface ISupportDiagnostics
    {
    }
}
