namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Capability marker on an entity model: the device diagnostics check the nominal load impedance.
    /// </summary>
    public interface ISupportDiagnosticNominalImpedance
    {
    }
}
