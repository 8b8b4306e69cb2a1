/*
 * Shows an entity as a right-side workspace pane keyed by the entity's Id. A weakly registered
 * property-change handler keeps the pane's DisplayName in step with the entity's Name.
 */
namespace Armonia.UI.ViewModels.Workspace
{
    using System.ComponentModel;
    using Armonia.UI.Workspace;
    using DalroVio;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Base;

    public class EntityDetailsWrapperWorkspacePane : WorkspacePane
    {
        public IEntity Entity { get; private set; }

        public EntityDetailsWrapperWorkspacePane(IEntity entity)
            : base(entity.Id, WorkspacePanePosition.Right)
        {
            this.Entity = entity;

            // For a RemoteableEntity the first title comes from RemoteableName.EditableState
            // rather than Name. Later updates always read Name.
            string initialDisplayName = entity is RemoteableEntity re ? re.RemoteableName.EditableState : entity.Name;

            this.DisplayName = initialDisplayName;

            WeakPropertyChangedEventHandler.Register<INotifyPropertyChanged, EntityDetailsWrapperWorkspacePane>(entity, this, Forward, true);

            void Forward(EntityDetailsWrapperWorkspacePane listener, object sender, PropertyChangedEventArgs e)
            {
                if (string.Equals(e.PropertyName, nameof(IEntity.Name)))
                    listener.DisplayName = ((IEntity) sender).Name;
            }
        }
    }
}
