using DalroVio.Mathematics;
using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool with an editable upper limit.
    /// </summary>
    [Priority(8)]
    public interface IHaveMaximumProperty : IAmToolProperty
    {
        double Maximum { get; set; }

        Range<double> AllowedMaxRange { get; }
    }
}
