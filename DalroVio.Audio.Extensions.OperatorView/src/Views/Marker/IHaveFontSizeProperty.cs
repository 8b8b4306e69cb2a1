using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool whose text size can be chosen.
    /// </summary>
    [Priority(14)]
    public interface IHaveFontSizeProperty : IAmToolProperty
    {
        int IntValue { get; set; }
    }
}
