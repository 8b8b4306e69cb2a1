using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.Utilities;

namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// The installation system of the open project: whether it is deployed to (or being deployed
    /// to) its server, and the scenes it holds, kept in list order by their Index (0, 1, 2...).
    /// </summary>
    public partial class InstallationSystemManager : PropertyChangedBase
    {
        private static readonly Lazy<InstallationSystemManager> s_instance = new Lazy<InstallationSystemManager>(() => new InstallationSystemManager());

        private readonly ThreadSafeObservableCollection<Scene> m_scenes = new ThreadSafeObservableCollection<Scene>();
        private readonly ThreadSafeReadOnlyObservableCollection<Scene> m_readOnlyScenes;
        private bool m_isDeployed;
        private bool m_isDeploying;
        private Scene m_activeScene;
        private bool m_isActiveSceneModified;
        private bool m_areScenesBlocked;
        private bool m_isPostDeployAmpliInitInProgress;
        private bool m_isSystemStandbyTriggered;

        private InstallationSystemManager()
        {
            m_readOnlyScenes = m_scenes.AsReadOnly();
        }

        public static InstallationSystemManager Instance => s_instance.Value;

        public ThreadSafeReadOnlyObservableCollection<Scene> Scenes => m_readOnlyScenes;

        private InstSysRemoteDevice m_deployedServer;

        /// <summary>
        /// The installation-system server the project is deployed to; null when none is.
        /// </summary>
        public InstSysRemoteDevice DeployedServer
        {
            get { return m_deployedServer; }
            set
            {
                if (ReferenceEquals(m_deployedServer, value)) return;
                m_deployedServer = value;
                OnPropertyChanged();
            }
        }

        private InstSysRemoteDevice m_lastKnownServer;

        /// <summary>
        /// The server last seen running this project (the deployed one, or a discovered server
        /// serving the project's id); null when none was.
        /// </summary>
        public InstSysRemoteDevice LastKnownServer
        {
            get { return m_lastKnownServer; }
            set
            {
                if (ReferenceEquals(m_lastKnownServer, value)) return;
                m_lastKnownServer = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeployed
        {
            get { return m_isDeployed; }
            set
            {
                if (m_isDeployed == value) return;
                m_isDeployed = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeploying
        {
            get { return m_isDeploying; }
            set
            {
                if (m_isDeploying == value) return;
                m_isDeploying = value;
                OnPropertyChanged();
            }
        }

        public Scene ActiveScene
        {
            get { return m_activeScene; }
            private set
            {
                if (ReferenceEquals(m_activeScene, value)) return;
                m_activeScene = value;
                OnPropertyChanged();
            }
        }

        /// <summary>True when the system's state differs from the active scene's snapshot.</summary>
        public bool IsActiveSceneModified
        {
            get { return m_isActiveSceneModified; }
            set
            {
                if (m_isActiveSceneModified == value) return;
                m_isActiveSceneModified = value;
                OnPropertyChanged();
            }
        }

        /// <summary>True when the deployed server does not let its scenes be changed.</summary>
        public bool AreScenesBlocked
        {
            get { return m_areScenesBlocked; }
            set
            {
                if (m_areScenesBlocked == value) return;
                m_areScenesBlocked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while the amplifiers are being initialised after a deploy; local changes are then not
        /// sent to the server.
        /// </summary>
        public bool IsPostDeployAmpliInitInProgress
        {
            get { return m_isPostDeployAmpliInitInProgress; }
            set
            {
                if (m_isPostDeployAmpliInitInProgress == value) return;
                m_isPostDeployAmpliInitInProgress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>True when the deployed server reports the system forced into standby.</summary>
        public bool IsSystemStandbyTriggered
        {
            get { return m_isSystemStandbyTriggered; }
            set
            {
                if (m_isSystemStandbyTriggered == value) return;
                m_isSystemStandbyTriggered = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Handler of the edits of the values a scene saves (a zone's mute, gain and equalizer
        /// filters): an edit while a scene is active makes the system differ from that scene.
        /// </summary>
        public static void SceneDependentComponent_EditableStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Instance.ActiveScene != null)
            {
                Instance.IsActiveSceneModified = true;
            }
        }

        /// <summary>
        /// Adds a new local scene after the others, with the next free id and a name from its
        /// place in the list, and makes it the active one when asked.
        /// </summary>
        public Scene AddScene(bool setActive)
        {
            uint id = m_scenes.Count == 0 ? 1u : m_scenes.Max(x => x.SceneId) + 1u;
            var scene = new Scene(id, null) { Name = $"Scene {m_scenes.Count + 1}", Index = (uint)m_scenes.Count };
            m_scenes.Add(scene);
            if (setActive)
            {
                SetActiveScene(scene);
            }
            return scene;
        }

        /// <summary>
        /// Adds a scene the installation system already knows (by id, with its snapshot) at its
        /// Index place; a scene of that id already in the list is replaced.
        /// </summary>
        public Scene AddScene(uint sceneId, SceneStatus status, bool setActive)
        {
            var scene = new Scene(sceneId, status);
            var old = m_scenes.FirstOrDefault(x => x.SceneId == sceneId);
            if (old != null)
            {
                RemoveScene(old);
            }

            int position = m_scenes.FindIndex(x => x.Index > scene.Index);
            m_scenes.Insert(position < 0 ? m_scenes.Count : position, scene);
            if (setActive)
            {
                SetActiveScene(scene);
            }
            return scene;
        }

        /// <summary>
        /// Removes the scene and renumbers the others; the active scene is cleared when it is the
        /// one removed.
        /// </summary>
        public void RemoveScene(Scene scene)
        {
            if (scene == null || !m_scenes.Remove(scene)) return;
            if (ReferenceEquals(ActiveScene, scene))
            {
                ActiveScene = null;
                IsActiveSceneModified = false;
            }
            renumber();
        }

        /// <summary>Only a scene of this system (or null) can be the active one.</summary>
        public void SetActiveScene(Scene scene)
        {
            if (scene != null && !m_scenes.Contains(scene)) return;
            ActiveScene = scene;
        }

        /// <summary>
        /// Drag and drop of the scenes list: the dragged scene takes the target's place and the
        /// scenes are renumbered in their new order. With A,B,C,D and A dropped on C the order is
        /// B,C,A,D.
        /// </summary>
        public void SwitchScenes(Scene source, Scene target)
        {
            if (source == null || target == null || ReferenceEquals(source, target)) return;
            int oldIndex = m_scenes.IndexOf(source);
            int newIndex = m_scenes.IndexOf(target);
            if (oldIndex < 0 || newIndex < 0) return;
            m_scenes.Move(oldIndex, newIndex);
            renumber();
        }

        /// <summary>
        /// Puts the scenes back in order of their Index, numbers them again from 0 without gaps or
        /// repeats, and drops an active scene that is no longer in the list.
        /// </summary>
        public void EnsureScenesCoherence()
        {
            List<Scene> ordered = m_scenes.OrderBy(x => x.Index).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                int current = m_scenes.IndexOf(ordered[i]);
                if (current != i)
                {
                    m_scenes.Move(current, i);
                }
            }
            renumber();
            if (ActiveScene != null && !m_scenes.Contains(ActiveScene))
            {
                ActiveScene = null;
            }
        }

        /// <summary>
        /// The installation system of the open project as it would be deployed: its configuration
        /// (the open project's id and version, and what each entity of the audio system gives for the
        /// installation system: speakers, sources, zones with their sub-zones, the deployable devices,
        /// the events' triggers, handlers and knobs, touch panels, views hosts and Verso devices), the
        /// scenes, and the active scene taken from the current state of the speakers, sources, zones
        /// and sub-zones. Null when the project holds nothing for the installation system.
        /// </summary>
        public TotalConfigurationStatus GetTotalConfiguration()
        {
            List<IEntity> entities = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList();
            var projectInfos = PIoC.Get<IProvideProjectInfos>();

            var zones = entities.OfType<IZone>().ToList();
            var subZones = zones.SelectMany(x => x.SubZones).ToList();
            var config = new ConfigurationStatus
            {
                Id = projectInfos.ProjectId.ToString(),
                VersionId = projectInfos.ProjectVersionId.ToString(),
                Speakers = getStatuses<SpeakerStatus>(entities),
                Sources = getStatuses<SourceStatus>(entities),
                Zones = zones.Select(x => x.GetInstallSysStatus()).Where(x => x != null).ToList(),
                SubZones = subZones.Select(x => x.GetInstallSysStatus()).Where(x => x != null).ToList(),
                Devices = entities.OfType<IInstSysDeployableDevice>().Where(x => x.ShouldBeDeployed())
                    .Select(x => x.GetInstallSysStatus()).Where(x => x != null).ToList(),
                Triggers = getStatuses<EventTriggerStatus>(entities),
                Handlers = getStatuses<EventHandlerStatus>(entities),
                Knobs = getStatuses<KnobStatus>(entities),
                TouchPanels = getStatuses<TouchPanelStatus>(entities),
                ViewsHosts = getStatuses<ViewsHostStatus>(entities),
                VersoDevices = getStatuses<VersoStatus>(entities),
            };

            if (config.Speakers.Count == 0 && config.Sources.Count == 0 && config.Zones.Count == 0 && config.Devices.Count == 0 &&
                config.Triggers.Count == 0 && config.Handlers.Count == 0 && config.Knobs.Count == 0 && config.TouchPanels.Count == 0 &&
                config.ViewsHosts.Count == 0 && config.VersoDevices.Count == 0)
            {
                return null;
            }

            Scene activeScene = ActiveScene;
            var current = new SceneStatus
            {
                Id = activeScene?.SceneId ?? 0,
                Name = activeScene?.Name,
                Index = activeScene?.Index ?? 0,
                Speakers = getSceneStatuses<SpeakerSceneStatus>(entities),
                Sources = getSceneStatuses<SourceSceneStatus>(entities),
                Zones = zones.Select(x => x.GetInstallSysSceneStatus()).Where(x => x != null).ToList(),
                SubZones = subZones.Select(x => x.GetInstallSysSceneStatus()).Where(x => x != null).ToList(),
            };

            return new TotalConfigurationStatus
            {
                Config = config,
                Scenes = m_scenes.Select(x => x.GetInstallSysStatus()).ToList(),
                ActiveScene = current
            };
        }

        private static List<TStatus> getStatuses<TStatus>(IEnumerable<IEntity> entities) where TStatus : class
        {
            return entities.OfType<IInstSysStatusAware<TStatus>>().Select(x => x.GetInstallSysStatus()).Where(x => x != null).ToList();
        }

        private static List<TSceneStatus> getSceneStatuses<TSceneStatus>(IEnumerable<IEntity> entities) where TSceneStatus : class
        {
            return entities.OfType<IInstSysSceneStatusAware<TSceneStatus>>().Select(x => x.GetInstallSysSceneStatus()).Where(x => x != null).ToList();
        }

        private void renumber()
        {
            for (int i = 0; i < m_scenes.Count; i++)
            {
                m_scenes[i].Index = (uint)i;
            }
        }
    }
}
