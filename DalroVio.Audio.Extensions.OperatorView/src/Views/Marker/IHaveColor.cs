using DalroVio.Audio.Extensions.OperatorView.Services;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool with a background colour.
    /// </summary>
    [Priority(3)]
    public interface IHaveColor : IAmToolProperty
    {
        SolidColorBrush ColorValue { get; set; }

        string ColorValueDescription { get; }
    }
}
