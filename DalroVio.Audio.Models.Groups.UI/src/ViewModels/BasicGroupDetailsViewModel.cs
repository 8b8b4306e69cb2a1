/*
 * Exposes a basic group's gain and mute as view models, looked up through the view model manager
 * every time either property is read.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM;
using Routing=System.Windows.Navigation;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// View model related to <see cref="BasicGroup"/>
    /// </summary>
    public class BasicGroupDetailsViewModel : BaseGroupDetailsViewModel
    {
        public GainViewModel Gain => ViewModelManager.GetViewModel<GainViewModel>(Model.ProvideGain);
        public MuteViewModel Mute => ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute);
    }
}
