/*
 * Equalizer tab for an advanced group. Its title comes from a localized resource, and it never
 * reports an alarm. Once a model is assigned, it resolves the equalizer view model and attaches
 * the group's mute view model to it.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Audio.Models.Localization;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    /// <summary>
    /// View model of the equalizer tab for the group
    /// </summary>
    public class GroupEqualizerViewModel : BaseEntityViewModel<AdvancedGroup>, BaseGroupEntityViewModel.IGroupTabViewModel
    {
        #region Properties

        public bool IsInAlarm => false;

        public EqualizerViewModel Equalizer { get; private set; }

        #endregion

        protected override string GetDisplayName()
        {
            return LocalizationManager.GetResource<string>(TextKeysAudioModels.InputEqualizer);
        }

        protected override void OnModelAssigned()
        {
            // Equalizer stays null until this runs, so bindings see no equalizer before a model is
            // assigned.
            base.OnModelAssigned();
            Equalizer = ViewModelManager.GetViewModel<EqualizerViewModel>(Model.Equalizer);
            Equalizer.Mute = ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute);
        }
    }
}
