using System.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.MVVM.Windows
{
	/// <summary>
	/// Screen view-model of one entity (device, group, rack...): on model assignment it takes the
	/// entity's id as its Guid and its name as DisplayName, follows the entity's renames, and
	/// detaches from the entity when disposed.
	/// </summary>
	public abstract class BaseEntityViewModel<T> : BaseLocalizableScreenViewModel<T> where T : class, IEntity, IViewModelable
	{
		/// <summary>
		/// Runs once, after the first model assignment. Derived classes call the base first, since
		/// it sets the identity and attaches the entity events.
		/// </summary>
		protected override void OnModelAssigned()
		{
			if (Model == null)
				return;

			UpdateGuid(Model.Id);
			DisplayName = Model.Name;
			AttachEntityEvents();
		}

		/// <summary>
		/// Subscribes to the entity. Removing first keeps each handler attached at most once.
		/// </summary>
		protected virtual void AttachEntityEvents()
		{
			Model.PropertyChanged -= OnEntityPropertyChanged;
			Model.PropertyChanged += OnEntityPropertyChanged;
		}

		protected virtual void DetachEntityEvents()
		{
			Model.PropertyChanged -= OnEntityPropertyChanged;
		}

		/// <summary>
		/// Keeps DisplayName in step with renames of the entity.
		/// </summary>
		protected virtual void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IEntity.Name))
				DisplayName = Model.Name;
		}

		/// <summary>
		/// The entity outlives this view-model, so its events are detached here.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			if (Model != null)
				DetachEntityEvents();

			base.DisposeManagedResources();
		}
	}
}
