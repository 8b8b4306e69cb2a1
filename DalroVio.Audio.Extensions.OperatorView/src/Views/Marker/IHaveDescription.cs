using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that shows an editable text.
    /// </summary>
    [Priority(2)]
    public interface IHaveDescription : IAmToolProperty
    {
        string Text { get; set; }
    }
}
