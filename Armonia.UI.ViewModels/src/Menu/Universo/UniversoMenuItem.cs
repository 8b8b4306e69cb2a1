/*
 * Builds the Universo submenu (a launch action, a separator and a UniversoManagementMenuItem) and
 * keeps five status flags that decide whether Universo management is offered. Each flag has an
 * Update method that reads one source: cloud online state, the cloud folder tree, connected remote
 * entities, the logged-in user or the monitored device list. Each flag's setter also raises
 * CanManageUniverso, which combines them all. The constructor subscribes to cloud, project, login
 * and audio-system events so the matching Update methods re-run on change, and then calls every
 * Update once to set the initial state.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.ComponentModel;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Images;
using DalroVio.Interfaces;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Utilities;
using DalroVio.WebSDK.OEM.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.WebSDK.CloudProjects.Models.Responses;
using DalroVio.Audio.Entities.Universo;
using DalroVio.Globalization.Extensions;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Windows;
using ILoggedUserProvider = DalroVio.Controls.Interfaces.ILoggedUserProvider;

namespace Armonia.UI.ViewModels.Menu.Universo
{
    public class UniversoMenuItem : MenuItem
    {
        private readonly AudioSystem m_audioSystem;
        /// <summary>
        /// One-shot timer armed by OnViewLoaded while offline. It is created without a due time, so
        /// it never fires until Change is called.
        /// </summary>
        private readonly Timer m_checkOnlineTimer;
        private readonly ILoggedUserProvider m_loggedUserProvider;
        private readonly IProvideProjectInfos m_provideProjectInfos;
        private bool m_hasCompatibleDevicesInWorkspace;
        private bool m_isInternetAvailable;
        private bool m_isLoggedIn;
        private bool m_isProjectInCloud;
        /// <summary>
        /// Tri-state: true when monitoring is fully enabled, null while in progress, false when the
        /// project has no monitored devices.
        /// </summary>
        private bool? m_siteStatus;
        /// <summary>
        /// Example: logged in, project in the cloud and online, but with no connected compatible
        /// device. SiteStatus null gives true, while SiteStatus false gives false.
        /// </summary>
        public bool CanManageUniverso =>
            IsLoggedIn 
                && IsProjectInCloud
                && IsInternetAvailable
                && (HasCompatibleDevicesInWorkspace
                    || SiteStatus != false); // SiteStatus == true/null must be considered updated for project enabling; otherwise (SiteStatus  == false) we cannot be certain about its status.

        /// <summary>
        /// Every flag setter below also raises CanManageUniverso, because that property is computed
        /// and has no change notification of its own.
        /// </summary>
        public bool HasCompatibleDevicesInWorkspace
        {
            get => m_hasCompatibleDevicesInWorkspace;
            private set
            {
                if (m_hasCompatibleDevicesInWorkspace == value)
                {
                    return;
                }

                m_hasCompatibleDevicesInWorkspace = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanManageUniverso));
            }
        }

        public bool IsInternetAvailable
        {
            get => m_isInternetAvailable;
            private set
            {
                if (m_isInternetAvailable == value)
                {
                    return;
                }

                m_isInternetAvailable = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanManageUniverso));
            }
        }

        public bool IsLoggedIn
        {
            get => m_isLoggedIn;
            private set
            {
                if (m_isLoggedIn == value)
                {
                    return;
                }

                m_isLoggedIn = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanManageUniverso));
            }
        }

        public bool IsProjectInCloud
        {
            get => m_isProjectInCloud;
            private set
            {
                if (m_isProjectInCloud == value)
                {
                    return;
                }

                m_isProjectInCloud = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanManageUniverso));
            }
        }

        public bool? SiteStatus
        {
            get => m_siteStatus;
            private set
            {
                if (m_siteStatus == value)
                {
                    return;
                }

                m_siteStatus = value;
                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanManageUniverso));
            }
        }

        public UniversoMenuItem() : base()
        {
            m_provideProjectInfos = IoC.Get<IProvideProjectInfos>();
            m_loggedUserProvider = IoC.Get<ILoggedUserProvider>();

            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;

            // Passing only the callback leaves the timer disabled until OnViewLoaded schedules it.
            m_checkOnlineTimer = new Timer(OnCheckOnlineTimeout);

            Items.Add(new ActionMenuItem(()=>
                    LinkOpener.TryOpenLink("https://universo.example/"))
                    {
                        DisplayName = AudioCommonTextKeys.LaunchUniverso.GetString(),
                        Icon = ImagesLibrary.External
                    }
                );
            Items.Add(new Separator());
            // The management child keeps its own subscriptions and state, independent of the flags
            // kept here.
            Items.Add(new UniversoManagementMenuItem());

            CloudProjectsManager.Istance.PropertyChanged += CloudProjectsManager_PropertyChanged;
            CloudProjectsManager.Istance.Synchronized += CloudProjectsManager_Synchronized;

            m_provideProjectInfos.ProjectIdChanged += IProvideProjectInfos_ProjectIdChanged;

            ((INotifyPropertyChanged)m_loggedUserProvider).PropertyChanged += loggedUserProvider_PropertyChanged;

            m_audioSystem.LinkCreated += audioSystem_LinkCreated;
            m_audioSystem.LinkRemoved += audioSystem_LinkRemoved;
            m_audioSystem.RemoteEntityWrapperAdded += audioSystem_RemoteEntityWrapperAdded;
            m_audioSystem.RemoteEntityWrapperRemoved += audioSystem_RemoteEntityWrapperRemoved;

            m_audioSystem.CommunicationManager.RemoteEntityInformationsChanged += CommunicationManager_RemoteEntityInformationsChanged;

            // All five flags start as false or null, and these calls give each one its real value
            // before any event arrives.
            UpdateIsInternetAvailable();
            UpdateIsProjectInCloud();
            UpdateHasCompatibleDevicesInWorkspace();
            UpdateIsLoggedIn();
            UpdateSiteStatus();
        }

        private void audioSystem_LinkCreated(object sender, LinkCreatedEventArgs e)
        {
            UpdateHasCompatibleDevicesInWorkspace();
            UpdateSiteStatus();
        }

        private void audioSystem_LinkRemoved(object sender, LinkRemovedEventArgs e)
        {
            UpdateHasCompatibleDevicesInWorkspace();
            UpdateSiteStatus();
        }

        private void audioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            // Each added wrapper is watched for IsConnected changes, which feed
            // HasCompatibleDevicesInWorkspace. The subscription is removed again when the wrapper
            // is removed.
            e.Wrapper.PropertyChanged += Wrapper_PropertyChanged;
            UpdateHasCompatibleDevicesInWorkspace();
            UpdateSiteStatus();
        }

        private void audioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
        {
            e.Wrapper.PropertyChanged -= Wrapper_PropertyChanged;
            UpdateHasCompatibleDevicesInWorkspace();
            UpdateSiteStatus();
        }

        /// <summary>
        /// IsOnline drives only internet availability, and UniversoDevices drives only the site
        /// status.
        /// </summary>
        private void CloudProjectsManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CloudProjectsManager.IsOnline):
                    UpdateIsInternetAvailable();
                    break;

                case nameof(CloudProjectsManager.UniversoDevices):
                    UpdateSiteStatus();
                    break;
            }
        }

        /// <summary>
        /// A completed synchronization may add or remove the current project in the cloud folder
        /// tree.
        /// </summary>
        private void CloudProjectsManager_Synchronized(object sender, EventArgs e)
        {
            UpdateIsProjectInCloud();
        }

        private void CommunicationManager_RemoteEntityInformationsChanged(object sender, RemoteEntityFoundEventArgs e)
        {
            UpdateSiteStatus();
        }

        /// <summary>
        /// A different project id changes both whether it is in the cloud and which monitored
        /// device list applies.
        /// </summary>
        private void IProvideProjectInfos_ProjectIdChanged(object sender, ValueChangedEventArgs<Guid> e)
        {
            UpdateIsProjectInCloud();
            UpdateSiteStatus();
        }

        private void loggedUserProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ILoggedUserProvider.IsLoggedIn):
                    // The login re-read is queued through the StartNewRecursive task helper rather
                    // than run inline in the provider's notification.
                    Task.Factory.StartNewRecursive(UpdateIsLoggedIn);
                    break;
            }
        }

        private void Wrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(RemoteEntityWrapper.IsConnected):
                    // Only a connection change affects compatibility, because
                    // UpdateHasCompatibleDevicesInWorkspace requires IsConnected.
                    Task.Factory.StartNewRecursive(UpdateHasCompatibleDevicesInWorkspace);
                    break;
            }
        }

        /// <summary>
        /// Runs on a timer callback as async void, so refresh failures are caught and logged here
        /// instead of escaping. It never sets IsInternetAvailable directly; that flag changes only
        /// through an IsOnline notification.
        /// </summary>
        private async void OnCheckOnlineTimeout(object state)
        {
            try
            {
                await CloudProjectsManager.Istance.RefreshCloudTreeStructure();
            }
            catch (Exception e)
            {
                DalroVio.Diagnostics.Logging.LogManager.WriteError(e.GetLogMessage("Can't refresh the cloud tree structure"));
            }
        }

        public void OnViewLoaded()
        {
            if (IsInternetAvailable == false)
            {
                // Fires once after two seconds; the infinite period keeps it from repeating.
                // Calling this again while offline reschedules the single shot.
                m_checkOnlineTimer.Change(TimeSpan.FromSeconds(2), Timeout.InfiniteTimeSpan);
            }
        }

        public void OnViewUnloaded()
        {
        }

        public void UpdateHasCompatibleDevicesInWorkspace()
        {
            // Unlike the site-status check, this requires the entity to be connected as well as
            // linked, Universo-capable and not a custom model.
            HasCompatibleDevicesInWorkspace = m_audioSystem.RemoteEntities.Any(x => x.IsLinked && x.IsConnected && x.Model is ISupportUniversoModel && !x.Model.IsCustomModel());
        }

        public void UpdateIsInternetAvailable()
        {
            IsInternetAvailable = CloudProjectsManager.Istance.IsOnline;
        }

        public void UpdateIsLoggedIn()
        {
            IsLoggedIn = m_loggedUserProvider.IsLoggedIn;
        }

        public void UpdateIsProjectInCloud()
        {
            // The project counts as in the cloud only when the root folder tree contains a Project
            // with the current id.
            Project? project = CloudProjectsManager.Istance.RootFolder.Find<Project>(m_provideProjectInfos.ProjectId);
            IsProjectInCloud = project is not null;
        }

        public void UpdateSiteStatus()
        {
            bool? status;
            var projectId = m_provideProjectInfos.ProjectId;
            // A missing map, a missing project entry or an empty device list all mean DISABLED.
            if (CloudProjectsManager.Istance.UniversoDevices?.TryGetValue(projectId, out var monitoredDevices) == true && monitoredDevices.Count > 0)
            {
                // Entities are keyed by UniqueId, which must be distinct, since ToDictionary
                // throws on a duplicate key.
                var supportingEntities = m_audioSystem.RemoteEntities.Where(x => x.IsLinked && x.Model is ISupportUniversoModel && !x.Model.IsCustomModel()).ToDictionary(x => x.UniqueId);
                // The counts must be equal and every monitored device must be found under the key
                // built from its ModelId, a bar and its Serial. Example: two monitored devices and
                // three supporting entities fail the count test and give in-progress.
                if (supportingEntities.Count == monitoredDevices.Count
                    && monitoredDevices.All(x => supportingEntities.ContainsKey(x.ModelId + "|" + x.Serial))) // there's an exact match with entities present in the project and thos monitored in Universo
                {
                    // Even with an exact device match, any entity still tagged with another
                    // project id keeps the status in progress.
                    if (supportingEntities.Values.All(x => x.UniversoProjectId == projectId))
                    {
                        status = true; // ENABLED
                    }
                    else
                    {
                        status = null; // IN-PROGRESS
                    }
                }
                else
                {
                    status = null; // IN-PROGRESS
                }
            }
            else
            {
                // With nothing monitored, CanManageUniverso then depends on
                // HasCompatibleDevicesInWorkspace.
                status = false; // DISABLED
            }

            SiteStatus = status;
        }
    }
}
