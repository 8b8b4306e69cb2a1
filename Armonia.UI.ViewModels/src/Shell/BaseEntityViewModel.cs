/*
 * Base view model for a dockable pane that shows one entity. When the model is first assigned, the
 * pane takes the entity's Id as its Guid and the entity's Name as its display name. It then
 * updates the display name whenever the entity's Name changes.
 */
using DalroVio.MVVM.Enums;
using System.ComponentModel;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Shell
{
    /// <summary>
    /// Represents a <see cref="BaseModelViewModel{T}">model</see> view model that uses the <see cref="IEntity"/>
    /// as its domain model.
    /// </summary>
    public class BaseEntityViewModel<V> : BaseModelViewModel<IEntity>
        where V : IEntity
    {
        protected BaseEntityViewModel(DockingMode mode = DockingMode.AutoHideDock)
            : base(mode)
        {
        }

        /// <summary>
        /// Typed view of the base model; casting through object lets the IEntity-typed base value
        /// be returned as V.
        /// </summary>
        public new V Model
        {
            get { return (V)(object)base.Model; }
            set { base.Model = value; }
        }

        protected override void OnModelAssigned()
        {
            UpdateGuid(Model.Id);
            DisplayName = Model.Name;
            AttachEntityComponentsPropertyChanged();
            AttachEntityEvents();
        }

        protected virtual void AttachEntityComponentsPropertyChanged()
        {
            Model.PropertyChanged += OnEntityPropertyChanged;
        }

        protected virtual void AttachEntityEvents()
        { }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Name"))
                DisplayName = Model.Name;
        }
    }
}
