using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// The audio-file (GUI file management) card of the Flexa system info, shown on models that
    /// support audio file management; its view, SystemInfoAudioFileView, reads nothing from it.
    /// SystemInfoViewModel adds it as a card on the Flexa.
    /// </summary>
    [Export]
    public class SystemInfoAudioFileViewModel : EntityViewModelBase
    {
    }
}
