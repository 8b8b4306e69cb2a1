using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that can be locked in place on the canvas.
    /// </summary>
    [Priority(20)]
    public interface IAmLockable : IAmToolProperty
    {
        bool IsLocked { get; set; }
    }
}
