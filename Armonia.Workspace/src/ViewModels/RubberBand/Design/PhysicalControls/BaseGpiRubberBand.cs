/*
 * Keeps a rubber band's selected entity in step with the workspace selection: the first selected
 * item of type TEntity becomes SelectedEntity. Each change runs the OnSelectedEntityChanged hook
 * first, then raises the property notification. The band is offered only in the Add, Zones and
 * Controls design states.
 */
using Armonia.Workspace.States;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using System.Collections.Specialized;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public abstract class BaseGpiRubberBand<TEntity> : BaseRubberBand where TEntity : DalroVio.Entities.IEntity
    {
        private TEntity m_selectedEntity;
        public TEntity SelectedEntity
        {
            get
            {
                return m_selectedEntity;
            }
            set
            {
                // An equal value returns early, so the hook and the notification run only on a
                // real change.
                if (Equals(m_selectedEntity, value))
                {
                    return;
                }

                m_selectedEntity = value;
                // The hook runs before the notification, so a subclass can update its dependent
                // state before bindings read SelectedEntity again.
                OnSelectedEntityChanged();
                NotifyOfPropertyChange(() => SelectedEntity);
            }
        }

        protected BaseGpiRubberBand(BaseWorkspaceState parent)
            : base(parent)
        {
        }
        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // If no selected item is a TEntity, FirstOrDefault gives the default value and clears
            // the selection.
            SelectedEntity = CurrentWorkspace.WorkspaceState.SelectedItems.OfType<TEntity>().FirstOrDefault();
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is Armonia.Workspace.States.Design.DesignAdd
                   || state is Armonia.Workspace.States.Design.DesignZones
                   || state is Armonia.Workspace.States.Design.DesignControls;
        }
        protected virtual void OnSelectedEntityChanged() { }
    }
}
