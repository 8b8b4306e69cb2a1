/*
 * Details tab for basic groups that adds gain and mute controls; each getter asks ViewModelManager
 * for the view model of the group's gain provider or mute on every read.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Groups.ViewModels
{
    public class BasicGroupDetailsViewModel : BaseGroupDetailsViewModel
    {
        public GainViewModel Gain
        {
            get
            {
                return ViewModelManager.GetViewModel<GainViewModel>(Model.ProvideGain);
            }
        }

        public MuteViewModel Mute
        {
            get
            {
                return ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute);
            }
        }
    }
}
