using DalroVio.Audio.Windows;

namespace Armonia.Presentation.Shared.ViewModels.Models
{
    /// <summary>
    /// What the host hands a device administration screen: the screen's application information and
    /// the audio system whose discovered devices it lists.
    /// </summary>
    public interface IControlInfo
    {
        ApplicationInfo Application { get; }

        AudioSystem AudioSystem { get; }
    }
}
