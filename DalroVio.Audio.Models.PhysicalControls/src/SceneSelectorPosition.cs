/*
 * Represents one position of a scene selector. It holds a reference to a scene and saves it in
 * status as that scene's id. On restore, the id is looked up among the installation system's
 * scenes. If no scene has that id yet, the position remembers the id and watches the scene
 * collection. When a scene with that id is added, the position patches itself and stops watching.
 */
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Entities;
namespace DalroVio.Audio.Models.PhysicalControls
{
    public class SceneSelectorPosition : BlockBase, ISceneSelectorPosition
    {
        private Scene m_associatedScene;
        /// <summary>
        /// The scene id awaited after a restore. It only matters while the collection handler is
        /// attached.
        /// </summary>
        private uint m_waitingScene;
        public Scene AssociatedScene
        {
            get { return m_associatedScene;}
            set
            {
                // Setting the same scene again raises no notifications.
                if (ReferenceEquals(m_associatedScene, value)) return;
                m_associatedScene = value;
                OnPropertyChanged("AssociatedScene");
                // IsPatched is derived from AssociatedScene, so both are announced together.
                OnPropertyChanged("IsPatched");
            }
        }
        public bool IsPatched
        {
            get { return AssociatedScene != null; }
        }
        public SceneSelectorPosition(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
        }
        private void scenesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null) return;
            foreach (var scene in e.NewItems.OfType<Scene>())
            {
                // For example, a status with id 5 is restored while only scenes 1 and 2 exist.
                // When scene 5 is added later, it becomes the associated scene.
                if (scene.SceneId != m_waitingScene)
                    continue;
                AssociatedScene = scene;
                InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
            }
        }
        protected override void DisposeReferences()
        {
            AssociatedScene = null;
            base.DisposeReferences();
        }
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var status = base.GetStatus(operation);
            if (AssociatedScene != null)
            {
                // Only the scene id is stored. An unpatched position writes no key, which
                // SetStatus reads as "no scene".
                status.Registry["AssociatedScene"] = AssociatedScene.SceneId;
            }
            return status;
        }
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            base.SetStatus(status, operation);
            if (status.Registry.ContainsKey("AssociatedScene"))
            {
                // The value is unboxed straight to uint, matching the SceneId written by
                // GetStatus.
                var sceneId = (uint)status.Registry["AssociatedScene"];
                var scenes = InstallationSystemManager.Instance.Scenes;
                var localScene = scenes.FirstOrDefault(s => s.SceneId == sceneId);
                if (localScene != null)
                    AssociatedScene = localScene;
                else
                {
                    m_waitingScene = sceneId;
                    scenes.CollectionChanged += scenesOnCollectionChanged;
                }
            }
            else
            {
                // A status without a scene also cancels any wait left from an earlier restore.
                InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
                AssociatedScene = null;
            }
        }
    }
}
