/*
 * Provides a single lazily created entry that starts a new touring project. Opening resets the
 * audio system. Only when the reset returns true does it set the project mode to Touring and try
 * to switch the system mode to offline.
 */
using DalroVio.Diagnostics.Logging;

namespace Armonia.UI.ViewModels.TemplateRecent
{
    public class NewProjectLive : BasePaw
    {
        /// <summary>
        /// Created on the first read of Istance and reused afterwards.
        /// </summary>
        private static NewProjectLive m_istance;

        #region Properties
        public static NewProjectLive Istance
        {
            get { return m_istance ?? (m_istance = new NewProjectLive()); }
        }
        #endregion

        #region Constructors
        private NewProjectLive() { }
        #endregion

        #region Public Methods
        public override void Open(bool clearAudioSystemBeforeLoad = true)
        {
            var audioSystemManager = Caliburn.Micro.IoC.Get<DalroVio.Audio.Projects.Interfaces.IAudioSystemManagementService>();
            // A false result leaves the project and system modes unchanged.
            if (audioSystemManager.ResetAudioSystem(false))
            {
                Caliburn.Micro.IoC.Get<DalroVio.Audio.Entities.Interfaces.IProvideProjectMode>().ProjectMode = DalroVio.Audio.Entities.Enums.ProjectMode.Touring;
                LogManager.WriteInformation("The users choose to create a new touring project so we set the system to offline");
                Caliburn.Micro.IoC.Get<DalroVio.Audio.Entities.Interfaces.IProvideSystemMode>().TrySetSystemMode(DalroVio.Audio.Entities.Enums.SystemMode.Offline);
            }
        }
        #endregion
    }
}
