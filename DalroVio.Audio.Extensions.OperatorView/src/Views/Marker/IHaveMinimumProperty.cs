using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool with an editable lower limit.
    /// </summary>
    [Priority(7)]
    public interface IHaveMinimumProperty : IAmToolProperty
    {
        double Minimum { get; set; }

        Range<double> AllowedMinRange { get; }
    }
}
