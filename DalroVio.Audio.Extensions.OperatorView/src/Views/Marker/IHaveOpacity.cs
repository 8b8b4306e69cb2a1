using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool whose opacity can be set.
    /// </summary>
    [Priority(15)]
    public interface IHaveOpacity : IAmToolProperty
    {
        double OpacityValue { get; set; }
    }
}
