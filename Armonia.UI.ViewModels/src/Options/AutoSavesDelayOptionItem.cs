/*
 * Edits the host application's auto-save delay. The constructor loads the current value.
 * ApplyOption writes the edited value back and then asks the audio system management service to
 * reset its auto-save timer.
 */
using Armonia.Common.Services;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.Audio.Projects.Interfaces;

namespace Armonia.UI.ViewModels.Options
{
    public class AutoSavesDelayOptionItem : ValueOptionItem<int>
    {
        #region Constructors

        public AutoSavesDelayOptionItem()
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            base.Value = hostApp.AutoSavesDelay;
        }

        #endregion

        #region Public Methods

        public override void ApplyOption()
        {
            base.ApplyOption();
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            hostApp.AutoSavesDelay = Value;

            // The new delay is stored on the host before the timer reset is requested.
            IAudioSystemManagementService serivce = IoC.Get<IAudioSystemManagementService>();
            serivce.ResetAutoSaveTimer();
        }

        #endregion
    }
}
