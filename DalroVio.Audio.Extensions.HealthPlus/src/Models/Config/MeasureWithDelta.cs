using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config;

/// <summary>
/// Valore di un tipo "DELTA"
/// </summary>
public record MeasureWithDelta(double DeltaWarning, double DeltaError)
{
    /// <summary>
    /// Protected so derived records can read the same two keys. Each value must be a boxed double,
    /// because unboxing a boxed int to double fails.
    /// </summary>
    protected static void GetInfoFromStatus(BaseStatus status, out double deltaWarning, out double deltaError)
    {
        deltaWarning = (double)status.Registry["DeltaWarning"];
        deltaError = (double)status.Registry["DeltaError"];
    }
    
    
    /// <summary>
    /// Ottiene lo stato da un registry
    /// </summary>
    public static MeasureWithDelta FromStatus(BaseStatus status)
    {
        GetInfoFromStatus(status, out var deltaWarning, out var deltaError);
        return new MeasureWithDelta(deltaWarning, deltaError);
    }
    
    
    /// <summary>
    /// Ottiene la struttura dati dello stato
    /// </summary>
    public virtual BaseStatus GetStatus()
    {
        // Stores doubles, which is what FromStatus unboxes.
        return new BaseStatus
        {
            Registry =
            {
                ["DeltaWarning"] = DeltaWarning,
                ["DeltaError"] = DeltaError
            }
        };
    }
}
