using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool with an editable name.
    /// </summary>
    [Priority(1)]
    public interface IHaveName : IAmToolProperty
    {
        string Name { get; set; }
    }
}
