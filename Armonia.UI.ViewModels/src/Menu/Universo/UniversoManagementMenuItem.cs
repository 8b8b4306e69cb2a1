/*
 * Tracks whether Universo monitoring can be enabled or disabled for the current project's devices,
 * and opens the dialog that performs either action. Link or remote-entity changes in the audio
 * system, project id changes and changes of CloudProjectsManager's UniversoDevices all re-run
 * UpdateStatus. UpdateStatus compares the project's monitored device list with the linked
 * Universo-capable entities and publishes CanEnable, CanDisable and NotMonitoredEntities. Enable
 * and Disable collect the same capable entities and hand them to a ManageUniversoDevicesViewModel,
 * which is shown through the window manager.
 */
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls.Enums;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Universo;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.ComponentModel;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.WebSDK.CloudProjects.Models.Responses;
using DalroVio.WebSDK.OEM.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Windows;

namespace Armonia.UI.ViewModels.Menu.Universo
{
    public class UniversoManagementMenuItem : MenuItem
    {
        private readonly AudioSystem m_audioSystem;
        private readonly IProvideProjectInfos m_provideProjectInfos;
        /// <summary>
        /// Backing fields are written only by UpdateStatus through the private setters below, which
        /// skip notification when the value is unchanged.
        /// </summary>
        private bool m_canDisable;
        private bool m_canEnable;
        private int m_notMonitoredEntities = 0;

        /// <summary>
        /// Under Caliburn.Micro's guard convention, CanDisable and CanEnable pair with the Disable
        /// and Enable actions to enable or disable the bound controls.
        /// </summary>
        public bool CanDisable
        {
            get => m_canDisable;
            private set
            {
                if (m_canDisable == value)
                {
                    return;
                }

                m_canDisable = value;
                NotifyOfPropertyChange();
            }
        }

        public bool CanEnable
        {
            get => m_canEnable;
            private set
            {
                if (m_canEnable == value)
                {
                    return;
                }

                m_canEnable = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Count of capable entities not yet monitored for the current project, or -1 when the
        /// project has no monitored devices at all.
        /// </summary>
        public int NotMonitoredEntities
        {
            get => m_notMonitoredEntities;
            private set
            {
                if (m_notMonitoredEntities == value)
                {
                    return;
                }

                m_notMonitoredEntities = value;
                NotifyOfPropertyChange();
            }
        }

        public UniversoManagementMenuItem() : base()
        {
            m_provideProjectInfos = IoC.Get<IProvideProjectInfos>();
            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

            // Every subscribed event simply re-runs UpdateStatus, so any change to links,
            // entities, project id or the cloud device list refreshes all three published values
            // together.
            m_audioSystem.LinkCreated += audioSystem_LinkCreated;
            m_audioSystem.LinkRemoved += audioSystem_LinkRemoved;
            m_audioSystem.RemoteEntityWrapperAdded += audioSystem_RemoteEntityWrapperAdded;
            m_audioSystem.RemoteEntityWrapperRemoved += audioSystem_RemoteEntityWrapperRemoved;

            m_audioSystem.CommunicationManager.RemoteEntityInformationsChanged += CommunicationManager_RemoteEntityInformationsChanged;

            m_provideProjectInfos.ProjectIdChanged += IProvideProjectInfos_ProjectIdChanged;

            CloudProjectsManager.Istance.PropertyChanged += CloudProjectsManager_PropertyChanged;

            // Sets the initial state immediately, before any event has fired.
            UpdateStatus();
        }

        private void audioSystem_LinkCreated(object sender, LinkCreatedEventArgs e)
        {
            UpdateStatus();
        }

        private void audioSystem_LinkRemoved(object sender, LinkRemovedEventArgs e)
        {
            UpdateStatus();
        }

        private void audioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            UpdateStatus();
        }

        private void audioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Only the UniversoDevices property matters here; other cloud manager property changes are
        /// ignored.
        /// </summary>
        private void CloudProjectsManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CloudProjectsManager.UniversoDevices):
                    UpdateStatus();
                    break;
            }
        }

        private void CommunicationManager_RemoteEntityInformationsChanged(object sender, RemoteEntityFoundEventArgs e)
        {
            UpdateStatus();
        }

        private void IProvideProjectInfos_ProjectIdChanged(object sender, ValueChangedEventArgs<Guid> e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// The project id is resolved again from the container here instead of using the stored
        /// provider. Each entity is passed as a (model unique id, serial, EasySwapId) tuple.
        /// </summary>
        private void doActionOnAllEntities(ManageUniversoDevicesActions action)
        {
            var projectId = IoC.Get<IProvideProjectInfos>().ProjectId;
            var entities = getUniversoCapableEntities().Select(x => (x.Model.UniqueId, x.Serial, x.EasySwapId)).ToArray();
            // Enabling with no capable entities opens nothing. Disabling always opens the dialog,
            // even with an empty list, so devices already monitored in the cloud can still be
            // turned off.
            if (entities.Length == 0 && action == ManageUniversoDevicesActions.EnableUniverso)
            {
                return;
            }

            var viewModel = new ManageUniversoDevicesViewModel(projectId, action, entities);

            // The dialog is shown without an owner context; the view model carries all the data it
            // needs.
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(default!, viewModel);
        }

        /// <summary>
        /// A capable entity is linked, has a model implementing ISupportUniversoModel and is not a
        /// custom model. Unlike UniversoMenuItem's device check, it does not require the entity to
        /// be connected.
        /// </summary>
        private IEnumerable<RemoteEntityWrapper> getUniversoCapableEntities()
        {
            return m_audioSystem.RemoteEntities.Where(x => x.Model is ISupportUniversoModel && x.IsLinked && !x.Model.IsCustomModel());
        }

        public void Disable()
        {
            doActionOnAllEntities(ManageUniversoDevicesActions.DisableUniverso);
        }

        public void Enable()
        {
            doActionOnAllEntities(ManageUniversoDevicesActions.EnableUniverso);
        }

        public void UpdateStatus()
        {
            bool canEnable, canDisable;
            int notMonitored = default;
            var projectId = m_provideProjectInfos.ProjectId;
            // A null UniversoDevices map, a project with no entry, or an empty entry all fall to
            // the else branch, because the null-conditional result is not true.
            if (CloudProjectsManager.Istance.UniversoDevices?.TryGetValue(projectId, out var monitoredDevices) == true && monitoredDevices.Count > 0)
            {
                canDisable = true;
                // An entity counts as not monitored if it is tagged with another project id or if
                // no monitored device matches its model id and serial. Example: three capable
                // entities, two of which are listed and tagged with this project, give 1, so
                // CanEnable becomes true.
                notMonitored = getUniversoCapableEntities().ToList()
                          .Count(x => x.UniversoProjectId != projectId
                                   || !monitoredDevices.Any(y => y.ModelId == x.Model.UniqueId && y.Serial == x.Serial));

                canEnable = notMonitored > 0;
            }
            else
            {
                canEnable = true;
                canDisable = false;
                // The -1 marks "nothing monitored" as distinct from 0, which means every capable
                // entity is already monitored.
                notMonitored = -1;
            }

            NotMonitoredEntities = notMonitored;
            CanEnable = canEnable;
            CanDisable = canDisable;
        }
    }
}
