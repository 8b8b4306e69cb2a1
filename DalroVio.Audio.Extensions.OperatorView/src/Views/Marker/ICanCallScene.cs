using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that recalls a scene.
    /// </summary>
    [Priority(18)]
    public interface ICanCallScene : IAmToolProperty
    {
        string SceneUri { get; set; }
    }
}
