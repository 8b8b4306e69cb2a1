using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A meter tool whose reading can be switched between output voltage and headroom.
    /// </summary>
    [Priority(10)]
    public interface IHaveMeterType : IAmToolProperty
    {
        VuMeterType MeterType { get; set; }
    }
}
