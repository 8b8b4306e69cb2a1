/*
 * Keeps a bindable list of wrapped scenes in step with the installation manager's scene collection
 * while the popup is active, and ties the chosen scene to the selected selector position.
 * OnActivate fills the list, the collection-changed handler mirrors adds, removes and resets, and
 * OnDeactivate empties it. Picking a position flags scenes held by the physical's other positions
 * and preselects the position's own scene. Setting SelectedScene writes the scene back to that
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Input;
using DalroVio;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows.Scenes;
using Armonia.Workspace.ViewModels.Wrappers;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Collections.Threading;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups {
    public class SceneSelectorPatchingPopup :
        Bases.BaseSelectorPatchingPopup<ISceneSelectorEntity, ISceneSelectorPosition> {
        #region Fields

        private readonly ThreadSafeObservableCollection<SceneWrapper> m_scenes;
        private SceneWrapper m_selectedScene;

        #endregion

        #region Properties

        public ReadOnlyBindableCollection<SceneWrapper> Scenes { get; }

        /// <summary>
        /// A non-null value is also stored on the selected position; null only clears the selection
        /// and leaves the position's scene as it was.
        /// </summary>
        public SceneWrapper SelectedScene {
            get { return m_selectedScene; }
            set {
                if(m_selectedScene == value) return;
                m_selectedScene = value;
                if(SelectedPosition != null && m_selectedScene != null) SelectedPosition.AssociatedScene = m_selectedScene.Scene;
                NotifyOfPropertyChange(() => SelectedScene);
            }
        }

        #endregion

        #region Ctor

        public SceneSelectorPatchingPopup(Workspace currentWorkspace): base(currentWorkspace) {
            m_scenes = new ThreadSafeObservableCollection<SceneWrapper>();
            Scenes = m_scenes.AsReadOnlyBindable();
        }

        #endregion

        #region Methods

        private void scenesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // A reset event carries no item lists, so the list is rebuilt from the manager's
            // current scenes.
            if(e.Action == NotifyCollectionChangedAction.Reset) {
                m_scenes.Clear();
                m_scenes.AddRange(InstallationSystemManager.Instance.Scenes.Select(s => new SceneWrapper(s, false)));
                return;
            }

            // Removed scenes are matched to wrappers by the wrapped scene reference; a scene with
            // no wrapper is skipped.
            if(e.OldItems != null)
                foreach(var scene in e.OldItems.OfType<Scene>()) {
                    var toRemove = m_scenes.FirstOrDefault(s => s.Scene == scene);
                    if(toRemove != null) m_scenes.Remove(toRemove);
                }
            if(e.NewItems != null)
                m_scenes.AddRange(e.NewItems.OfType<Scene>().Select(s => new SceneWrapper(s, false)));
        }

        public override void None_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Double clicks are ignored. The position is cleared here because setting
            // SelectedScene to null would not clear it.
            if(e.ClickCount != 1) return;
            if(SelectedPosition != null) SelectedPosition.AssociatedScene = null;
            SelectedScene = null;
        }

        protected override void AttatchEvents() {
            // Removing the handler first keeps repeated attaches from subscribing it twice.
            InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
            InstallationSystemManager.Instance.Scenes.CollectionChanged += scenesOnCollectionChanged;
        }
        protected override void DetachEvents() {
            InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
        }

        protected override void OnActivate() {
            m_scenes.Clear();
            m_scenes.AddRange(InstallationSystemManager.Instance.Scenes.Select(s => new SceneWrapper(s, false)));

            // Drops any selection left over from an earlier activation.
            SelectedScene = null;
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close) {
            base.OnDeactivate(close);
            m_scenes.Clear();
        }

        protected override void OnSelectedPositionChanged(ISceneSelectorPosition position) {
            base.OnSelectedPositionChanged(position);
            if(position == null) return;
            // The position itself is excluded, so its own scene is not flagged. For example, if
            // another position holds scene A, A's wrapper gets IsAssigned true.
            foreach(var scene in m_scenes)
                scene.IsAssigned = SelectedPhysical.Positions.Any(p => p != position && p.AssociatedScene == scene.Scene);
            // Assigning here writes the same scene back to the position; no match gives null,
            // which leaves the position unchanged.
            SelectedScene = m_scenes.FirstOrDefault(s => s.Scene == position.AssociatedScene);
        }

        public override void Clear() {
            base.Clear();
            SelectedPhysical = null;
            SelectedScene = null;
        }

        #endregion
    }
}
