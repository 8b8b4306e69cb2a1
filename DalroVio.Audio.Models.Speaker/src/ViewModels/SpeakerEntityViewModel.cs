using Caliburn.Micro;

namespace DalroVio.Audio.Models.Speaker.ViewModels
{
    /// <summary>
    /// View model of a passive speaker entity, shown by SpeakerEntityView.
    /// </summary>
    public class SpeakerEntityViewModel : Screen
    {
    }
}
