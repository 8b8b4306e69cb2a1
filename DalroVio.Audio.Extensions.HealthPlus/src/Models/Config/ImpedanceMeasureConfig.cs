using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config;

/// <summary>
/// Configurazione della misura per l'impedenza
/// </summary>
/// <param name="Area">andamento area</param>
/// <param name="Tube">andamento tubo</param>
public record ImpedanceMeasureConfig(RangedFactor Area, RangedFactor Tube)
{
    /// <summary>
    /// Configurazione di default per l'impedenza
    /// </summary>
    public static readonly ImpedanceMeasureConfig Default = new(
        new RangedFactor(0.5, 2),
        new RangedFactor(0.8, 1.2)
    );
    
    

    /// <summary>
    /// ottieni lo stato dal singolo oggetto
    /// </summary>
    public static ImpedanceMeasureConfig FromStatus(BaseStatus status)
    {
        // Both entries must be nested statuses, and the keys "Area" and "Tube" must stay in step
        // with GetStatus.
        var area = RangedFactor.FromStatus((BaseStatus) status.Registry["Area"]);
        var tube = RangedFactor.FromStatus((BaseStatus) status.Registry["Tube"]);
        return new ImpedanceMeasureConfig(area, tube);
    }
    
    
    /// <summary>
    /// ottieni status dall'opzione 
    /// </summary>
    public BaseStatus GetStatus()
    {
        // Each range is nested, so flatten yields keys like "Area.UpperFactor" under the impedance
        // root.
        return new BaseStatus
        {
            Registry =
            {
                ["Area"] = Area.GetStatus(),
                ["Tube"] = Tube.GetStatus()
            }
        };
    }
}
