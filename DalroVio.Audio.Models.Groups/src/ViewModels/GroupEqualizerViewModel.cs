/*
 * Equalizer tab for an advanced group. After the model is assigned, it gets an EqualizerViewModel
 * for the group's equalizer and attaches the group's mute view model to it, so Equalizer is null
 * until then. It never reports an alarm.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Localization;
using DalroVio.MVVM.Windows;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Groups.ViewModels
{
    public class GroupEqualizerViewModel : BaseEntityViewModel<AdvancedGroup>, BaseGroupEntityViewModel.IGroupTabViewModel
    {
        #region Protected Methods

        protected override string GetDisplayName()
        {
            return LocalizationManager.GetResource<string>(TextKeysAudioModels.InputEqualizer);
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            Equalizer = MVVM.ViewModelManager.GetViewModel<EqualizerViewModel>(Model.Equalizer);
            // The equalizer view model must exist before its Mute can be set.
            Equalizer.Mute = MVVM.ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute);
        }

        #endregion Protected Methods

        #region Public Properties

        public bool IsInAlarm
        {
            get
            {
                return false;
            }
        }

        public EqualizerViewModel Equalizer { get; private set; }

        #endregion Public Properties
    }
}
