using DalroVio.Entities.Components.Generic;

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
	}
}
