/*
 * Provides a single lazily created entry that starts a new installation project. Opening resets
 * the audio system. Only when the reset returns true does it set the project mode to Installation
 * and try to switch the system mode to offline.
 */
using DalroVio.Diagnostics.Logging;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class NewProjectInstall : BasePaw
    {
        /// <summary>
        /// Created on the first read of Istance and reused afterwards.
        /// </summary>
        private static NewProjectInstall m_istance;

        #region Properties
        public static NewProjectInstall Istance
        {
            get { return m_istance ?? (m_istance = new NewProjectInstall()); }
        }
        #endregion

        #region Constructors
        private NewProjectInstall() { }
        #endregion

        #region Public Methods
        public override void Open(bool clearAudioSystemBeforeLoad = true)
        {
            var audioSystemManager = Caliburn.Micro.IoC.Get<DalroVio.Audio.Projects.Interfaces.IAudioSystemManagementService>();
            // A false result leaves the project and system modes unchanged.
            if (audioSystemManager.ResetAudioSystem(false))
            {
                Caliburn.Micro.IoC.Get<DalroVio.Audio.Entities.Interfaces.IProvideProjectMode>().ProjectMode = DalroVio.Audio.Entities.Enums.ProjectMode.Installation;
                LogManager.WriteInformation("The users choose to create a new install project so we set the system to offline");
                Caliburn.Micro.IoC.Get<DalroVio.Audio.Entities.Interfaces.IProvideSystemMode>().TrySetSystemMode(DalroVio.Audio.Entities.Enums.SystemMode.Offline);
            }
        }
        #endregion
    }
}
