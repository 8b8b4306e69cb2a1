using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models.Config;

/// <summary>
/// Un singolo range di una curva 
/// </summary>
public record RangedFactor(double LowerFactor, double UpperFactor)
{
    public static RangedFactor FromStatus(BaseStatus status)
    {
        // Needs boxed doubles under exactly the keys GetStatus writes. A boxed int would fail to
        // unbox.
        return new RangedFactor((double)status.Registry["LowerFactor"], (double) status.Registry["UpperFactor"]);
    }
    
    
    /// <summary>
    /// Ottiene lo stato di questo elemento
    /// </summary>
    public BaseStatus GetStatus()
    {
        return new BaseStatus
        {
            Registry =
            {
                ["LowerFactor"] = LowerFactor,
                ["UpperFactor"] = UpperFactor   
            }
        };
    }
}
