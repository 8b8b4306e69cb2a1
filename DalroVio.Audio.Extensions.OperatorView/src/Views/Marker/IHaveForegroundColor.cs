using DalroVio.Audio.Extensions.OperatorView.Services;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool with a text colour.
    /// </summary>
    [Priority(4)]
    public interface IHaveForegroundColor : IAmToolProperty
    {
        SolidColorBrush ForeColorValue { get; set; }
    }
}
