/*
 * The fixed entry that starts a new project in the recent and template lists. Its name comes from
 * localized resources and it is never filtered out. Opening it resets the audio system through the
 * service resolved from the IoC container, and does not load a file.
 */
using System.Windows;
using Armonia.Common.Constants;
using Armonia.Common.Services;
using Armonia.UI.Common;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.OperationResults;
using DalroVio.Windows.Globalization;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class NewProject : BasePaw
    {
        public NewProject()
        {
            LoadImage();
        }

        public override string FileName => LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.RecentTemplate_NewProject);
        public override bool CanBeFiltered => false;

        /// <summary>
        /// Returning true tells the owning list view model to close its parent once the reset has
        /// run.
        /// </summary>
        public override bool OnSelected()
        {
            Open();
            return true;
        }

        public override void Open(bool clearAudioSystemBeforeLoad = true)
        {
            var audioSystemManagementService = IoC.Get<IAudioSystemManagementService>();
            audioSystemManagementService.ResetAudioSystem(false);
        }

        public override void LoadImage()
        {
            ImagePath = "/Armonia.UI.Views;component/Resources/Images/newproject.png";
        }
    }
}
