using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.ViewModels;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
	public partial class GenericComponentWithApplyViewModel<T, V> : StandardComponentViewModel<T>, IViewModelCanApply where T : IRemoteableComponent<V>
	{
		/// <summary>
		/// Setting Value only changes this local copy and raises a notification. The model is not
		/// written here.
		/// </summary>
		private V m_Value;

		public V Value
		{
			get => m_Value;
			set
			{
				if (value.Equals(m_Value))
				{
					return;
				}

				m_Value = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		/// <summary>
		/// A pending change is a local value that differs from the model's editable state.
		/// </summary>
		public virtual bool ShouldApply()
		{
			return !Model.EditableState.Equals(m_Value);
		}

		/// <summary>
		/// Writes the local value to the model.
		/// </summary>
		public void Apply()
		{
			Model.EditableState = m_Value;
		}
	}
}
