/*
 * Adds four settable members to IFilterCurve: two boolean flags and two double display values.
 */
using DalroVio.CurvesOperations.Interfaces;

namespace DalroVio.Audio.Windows
{
    public interface ICustomCurve : IFilterCurve
    {
        bool IsGlobalVisible { get; set; }

        double HFDisplay { get; set; }

        double LFDisplay { get; set; }

        bool EqInteract { get; set; }
    }
}
