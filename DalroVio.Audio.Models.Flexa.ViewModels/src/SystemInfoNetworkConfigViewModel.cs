using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// The network card of the Flexa system info; its view, SystemInfoNetworkConfigView, reads
    /// nothing from it. SystemInfoViewModel adds it as a card on the Flexa.
    /// </summary>
    [Export]
    public class SystemInfoNetworkConfigViewModel : EntityViewModelBase
    {
    }
}
