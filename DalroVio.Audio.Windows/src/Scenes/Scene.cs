using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Windows.Scenes
{
    /// <summary>
    /// One scene of the installation system: an id the server knows it by, a name, its place in
    /// the scenes list, and the snapshot of speakers, sources, zones and sub-zones it recalls.
    /// </summary>
    [Serializable]
    public class Scene : PropertyChangedBase
    {
        private readonly SceneStatus m_status;
        private string m_name;
        private uint m_index;
        private bool m_isActivating;
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;

        /// <summary>
        /// A null status gives a scene with its id alone (name and index are set afterwards) and an
        /// empty snapshot.
        /// </summary>
        public Scene(uint sceneId, SceneStatus status)
        {
            SceneId = sceneId;
            m_status = status;
            if (status != null)
            {
                m_name = status.Name;
                m_index = status.Index;
            }
        }

        public uint SceneId { get; }

        public string Name
        {
            get { return m_name; }
            set
            {
                if (m_name == value) return;
                m_name = value;
                OnPropertyChanged();
            }
        }

        public uint Index
        {
            get { return m_index; }
            set
            {
                if (m_index == value) return;
                m_index = value;
                OnPropertyChanged();
            }
        }

        /// <summary>True while a recall or delete of this scene is running on the server.</summary>
        public bool IsActivating
        {
            get { return m_isActivating; }
            set
            {
                if (m_isActivating == value) return;
                m_isActivating = value;
                OnPropertyChanged();
            }
        }

        public bool IsDraggingOverFromAbove
        {
            get { return m_isDraggingOverFromAbove; }
            set
            {
                if (m_isDraggingOverFromAbove == value) return;
                m_isDraggingOverFromAbove = value;
                OnPropertyChanged();
            }
        }

        public bool IsDraggingOverFromBelow
        {
            get { return m_isDraggingOverFromBelow; }
            set
            {
                if (m_isDraggingOverFromBelow == value) return;
                m_isDraggingOverFromBelow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The scene as the installation system stores it: this scene's id, name and index with a
        /// copy of its snapshot lists (empty lists when the scene has no snapshot).
        /// </summary>
        public SceneStatus GetInstallSysStatus()
        {
            return new SceneStatus
            {
                Id = SceneId,
                Name = Name,
                Index = Index,
                Speakers = m_status?.Speakers?.Select(x => x.Clone()).ToList() ?? new List<SpeakerSceneStatus>(),
                Sources = m_status?.Sources?.Select(x => x.Clone()).ToList() ?? new List<SourceSceneStatus>(),
                Zones = m_status?.Zones?.Select(x => x.Clone()).ToList() ?? new List<ZoneSceneStatus>(),
                SubZones = m_status?.SubZones?.Select(x => x.Clone()).ToList() ?? new List<SubZoneSceneStatus>(),
            };
        }
    }
}
