/*
 * Implements a scene selector whose positions each refer to a scene from the installation system.
 * For each position it gives the selector base a scene event type, a GPI jump action and that
 * scene's id. From construction until its components are disposed, it listens to the shared scene
 * collection and unpatches any position whose scene is removed. Positions are also unpatched when
 * the assigned GPI entity goes away or the selector is reset.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.Entities;
namespace DalroVio.Audio.Models.PhysicalControls
{
    public class SceneSelectorEntity : SelectorEntity<ISceneSelectorPosition>, ISceneSelectorEntity
    {
        public SceneSelectorEntity(IEntityModel model, Guid? id) : base(model, id)
        {
            // The shared collection keeps this handler alive, so DisposeComponents must detach it.
            InstallationSystemManager.Instance.Scenes.CollectionChanged += scenesOnCollectionChanged;
        }
        private void scenesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only removal and replacement notifications carry OldItems, so adds and resets change
            // no position.
            if (e.OldItems == null) return;
            var old = e.OldItems.OfType<Scene>().ToList();
            foreach (var position in Positions)
            {
                // A position whose scene was just removed is unpatched.
                if (old.Contains(position.AssociatedScene))
                    position.AssociatedScene = null;
            }
        }
        protected override void DisposeComponents()
        {
            base.DisposeComponents();
            InstallationSystemManager.Instance.Scenes.CollectionChanged -= scenesOnCollectionChanged;
        }
        protected override EventHandlerStatus.EventActionStatus.ActionType GetEventHandlerActionType()
        {
            return EventHandlerStatus.EventActionStatus.ActionType.GpiDeviceJump;
        }
        protected override string GetEventType()
        {
            return "SC";
        }
        protected override uint GetFormulaParamIdFromPosition(ISceneSelectorPosition position)
        {
            // An unpatched position maps to scene id 0.
            return position.AssociatedScene?.SceneId ?? 0;
        }
        protected override ISceneSelectorPosition InitPosition(int index)
        {
            // For example, index 3 gives block id "position.3" with GlobalIndex 3.
            return new SceneSelectorPosition("position." + index, this) { GlobalIndex = index };
        }
        protected override void OnAssignedGpiEntityRemoved()
        {
            base.OnAssignedGpiEntityRemoved();
            foreach (var position in Positions)
            {
                position.AssociatedScene = null;
            }
        }
        protected override bool TryFillEventHandlerStaticParams(EventHandlerStatus.EventActionStatus action)
        {
            // No extra static parameters are needed, so filling always succeeds.
            return true;
        }
        public override void Reset()
        {
            base.Reset();
            foreach (var position in Positions)
            {
                position.AssociatedScene = null;
            }
        }
    }
}
