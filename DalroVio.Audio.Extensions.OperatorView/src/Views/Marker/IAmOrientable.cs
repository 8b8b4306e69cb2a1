using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that can be laid out horizontally or vertically.
    /// </summary>
    [Priority(6)]
    public interface IAmOrientable : IAmToolProperty
    {
        Orienter Orienter { get; }
    }
}
