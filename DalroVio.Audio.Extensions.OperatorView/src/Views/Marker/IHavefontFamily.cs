using DalroVio.Audio.Extensions.OperatorView.Services;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool whose text font can be chosen.
    /// </summary>
    [Priority(13)]
    public interface IHavefontFamily : IAmToolProperty
    {
        FontFamily FontFamily { get; set; }
    }
}
