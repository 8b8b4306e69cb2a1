/*
 * Represents one entry in a list of projects and templates that can be opened. It holds the
 * entry's display name, time and project information. The path constructor fills the name and time
 * from the path and reads ProjectInfo through LoadData. Open() runs Open(bool) on a background
 * task, passing ClearSystemByDefault. Open(bool) stamps the file's access time and then loads the
 * file through the audio system management service, either with a reset or keeping the current
 * system. Derived types override Open and the CanBeOpened and CanBeFiltered flags to change this
 * behavior.
 */
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.BaseImplementations;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    /// <summary>
    /// Paw or Cloud Project
    /// </summary>
    public class BasePaw : PropertyChangedBase
    {
        private bool m_isPopupOpen;

        #region Properties
        public virtual bool CanBeOpened { get { return true; } }
        /// <summary>
        /// Whether a section's name filter may hide this entry; derived types override it to stay listed.
        /// </summary>
        public virtual bool CanBeFiltered { get { return true; } }
        /// <summary>
        /// Defines if the system must be cleaned or if just load the entities
        /// </summary>
        public bool ClearSystemByDefault { get; set; }
        /// <summary>
        /// Date displayed in templates
        /// </summary>
        public DateTime DisplayTime { get; set; }
        /// <summary>
        /// File Name to display
        /// </summary>
        public string FileName { get; protected set; }

        /// <summary>
        /// Filepath to use for Opening the file
        /// </summary>
        public string FilePath { get; protected set; }

        public bool IsPopupOpen
        {
            get { return m_isPopupOpen; }
            set
            {
                if (m_isPopupOpen == value) return;
                m_isPopupOpen = value;
                OnPropertyChanged(nameof(IsPopupOpen));
            }
        }

        /// <summary>
        /// Informations about the project
        /// </summary>
        public AudioSystemInfoStatus ProjectInfo { get; set; }
        #endregion

        #region Constructors
        public BasePaw() { }
        public BasePaw(string pawPath, DateTime displayTime)
        {
            FilePath = pawPath;
            FileName = Path.GetFileNameWithoutExtension(pawPath);
            DisplayTime = displayTime;
            // Entries built from a path clear the audio system by default; the parameterless
            // constructor leaves this false and FilePath null.
            ClearSystemByDefault = true;
            LoadData();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads project information according to the file extension, compared case-sensitively.
        /// Files ending in .paw4 or .pawtpl2 use the V4 reader, and files ending in .paw3 or
        /// .pawtpl use the V3 reader. Any other extension, including the null returned for a null
        /// path, sets ProjectInfo to null.
        /// </summary>
        public void LoadData()
        {
            string ext = Path.GetExtension(FilePath);
            AudioSystemInfoStatus status;
            switch (ext)
            {
                case ".paw4":
                case ".pawtpl2":
                    DalroVio.Audio.Projects.Status.AudioSystem.AudioSystemV4Helper.ExtractAudioSystemInfoStatus(FilePath, out status);
                    ProjectInfo = status;
                    break;
                case ".paw3":
                case ".pawtpl":
                    DalroVio.Audio.Projects.Status.AudioSystem.AudioSystemV3Helper.ExtractAudioSystemInfoStatus(FilePath, out status);
                    ProjectInfo = status;
                    break;
                default:
                    ProjectInfo = null;
                    break;
            }
        }
        public virtual bool OnSelected()
        {
            return false;
        }
        public void Open()
        {
            Task.Factory.StartNew(() => Open(ClearSystemByDefault));
        }
        /// <summary>
        /// The access-time update comes first, and any exception it throws is discarded, so a
        /// read-only or missing file still reaches the load call.
        /// </summary>
        public virtual void Open(bool clearAudioSystemBeforeLoad)
        {
            try
            {
                File.SetLastAccessTimeUtc(FilePath, DateTime.UtcNow);
            }
            catch
            {
                // ignored
            }
            // When false, the load skips confirmation and keeps the current system instead of
            // resetting it.
            if (clearAudioSystemBeforeLoad)
            {
                var audioSystemManager = Caliburn.Micro.IoC.Get<IAudioSystemManagementService>();
                audioSystemManager.LoadAudioSystemStatus(FilePath);
            }
            else
            {
                Caliburn.Micro.IoC.Get<IAudioSystemManagementService>().LoadAudioSystemStatus(FilePath, new LoadAudioSystemOptions() { SkipConfirmation = true, ResetActualSystem = false });
            }
        }
        #endregion
    }
}
