/*
 * Turns one operator-view button into a scene recall that loads a saved audio system status from
 * SceneUri. SceneUri, Name and ImageUri are persisted through GetStatus and SetStatus.
 * GetElementDto publishes them to web clients, sending the image file as raw bytes. A press from
 * the web loads the scene without confirmation, unless the management service reports the system
 * as busy.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Extensions.OperatorView.Web.Dto;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Projects.Status;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SceneRecallTool : GenericTool,
        IHaveName,
        IAmToolProperty,
        ICanCallScene,
        IHaveUri
    {
        private readonly IAudioSystemManagementService m_audioSystemManagementService;
        private Uri m_imageUri;
        private string m_name;
        private string m_sceneUri;


        public string SceneUri
        {
            get { return m_sceneUri; }
            set
            {
                // Changing the URI also changes CanCallScene, so both properties are raised.
                if (value == m_sceneUri) return;
                m_sceneUri = value;
                NotifyOfPropertyChange(() => SceneUri);
                NotifyOfPropertyChange(() => CanCallScene);
            }
        }

        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name == value)
                    return;
                m_name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }


        public Uri ImageUri
        {
            get { return m_imageUri; }
            set
            {
                if (value == m_imageUri)
                    return;
                m_imageUri = value;
                NotifyOfPropertyChange(() => ImageUri);
            }
        }

        /// <summary>
        /// A null or empty URI leaves nothing to load, so the call is disabled.
        /// </summary>
        public bool CanCallScene => !string.IsNullOrEmpty(SceneUri);

        [ImportingConstructor]
        public SceneRecallTool(IAudioSystemManagementService audioSystemManagementService)
        {
            m_audioSystemManagementService = audioSystemManagementService;
            // The default name is written to the field directly, so it raises no change
            // notification during construction.
            m_name = LocalizationTable.RIBBONGROUP_SceneRecallButtonText;
        }

        protected override bool HandleSystemModification(string propertyName)
        {
            // Adds the three persisted properties to the names the base class counts as system
            // modifications.
            return base.HandleSystemModification(propertyName) ||
                   propertyName.Equals("SceneUri") ||
                   propertyName.Equals("Name") ||
                   propertyName.Equals("ImageUri");
        }

        public void CallScene(bool skipConfirm)
        {
            // skipConfirm maps directly onto LoadAudioSystemOptions.SkipConfirmation; the web path
            // passes true.
            m_audioSystemManagementService.LoadAudioSystemStatus(SceneUri, new LoadAudioSystemOptions { SkipConfirmation = skipConfirm });
        }

        public override OwElementDto GetElementDto()
        {
            OwElementDto elementDto = base.GetElementDto();

            // State 0 marks a button with a scene to recall, and -1 a button with no scene
            // assigned.
            if (!string.IsNullOrEmpty(m_sceneUri))
                elementDto.StateValue = 0;
            else elementDto.StateValue = -1;
            // The file is read only when the URI's local path names an existing file. Its whole
            // content goes into the DTO as bytes; otherwise Background is null.
            bool flag = ImageUri != null && !string.IsNullOrEmpty(ImageUri.LocalPath) &&
                        File.Exists(ImageUri.LocalPath);
            elementDto.Properties.Add("Background", flag ? File.ReadAllBytes(ImageUri.LocalPath) : null);
            elementDto.Properties.Add("Title", Name);
            return elementDto;
        }

        public override BaseStatus GetStatus(StatusOperation operation = default)
        {
            var status = base.GetStatus(operation);

            // Empty values are not written, so SetStatus finds no key for them and leaves the
            // constructor defaults in place.
            if (!string.IsNullOrEmpty(SceneUri))
                status.Registry["SceneUri"] = SceneUri;
            if (!string.IsNullOrEmpty(Name))
                status.Registry["Name"] = Name;
            if (ImageUri != null)
                status.Registry["ImageUri"] = ImageUri.ToString();

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = default)
        {
            base.SetStatus(status, operation);

            if (status.Registry.ContainsKey("SceneUri"))
                SceneUri = status.Registry["SceneUri"].ToString();
            if (status.Registry.ContainsKey("Name"))
                Name = status.Registry["Name"].ToString();
            if (status.Registry.ContainsKey("ImageUri"))
                ImageUri = new Uri(status.Registry["ImageUri"]?.ToString() ?? "");
        }

        public override bool SetValueFromWeb(object value)
        {
            // When the system is busy, the web app is unblocked and shown the localised busy
            // message, and false reports that the press was not handled.
            if (m_audioSystemManagementService.CheckSystemIsBusy(true))
            {
                OwWebHubWrapper.UnBlockApp();
                OwWebHubWrapper.Message(
                    DalroVio.Globalization.LocalizationManager.GetResource<string>(
                        DalroVio.Audio.Common.Localization.AudioCommonTextKeys.SystemBusyErrorMessage));
                return false;
            }
            // The incoming value is ignored: any accepted press recalls the scene, with
            // confirmation skipped.
            CallScene(skipConfirm: true);
            return true;
        }

    }
}
