using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool whose border can be shown or hidden.
    /// </summary>
    [Priority(5)]
    public interface IHaveBorderProperty : IAmToolProperty
    {
        bool BoolValue { get; set; }
    }
}
