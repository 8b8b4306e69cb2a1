using System.ComponentModel;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio
{
	/// <summary>
	/// The standby switch of one device for a view: Standby reads and writes the device's desired
	/// standby state, CanSetStandby tells whether the device accepts it. Both raise a change when the
	/// device's do. Dispose it to detach its handlers.
	/// </summary>
	public class StandbyViewModelHelper : DisposablePropertyChangedBase
	{
		private readonly ISupportStandby m_entity;

		public StandbyViewModelHelper(ISupportStandby entity)
		{
			m_entity = entity;
			m_entity.PropertyChanged += entity_PropertyChanged;
			if (m_entity.DesiredStandby != null)
			{
				m_entity.DesiredStandby.PropertyChanged += desiredStandby_PropertyChanged;
			}
		}

		public bool Standby
		{
			get => m_entity.DesiredStandby != null && m_entity.DesiredStandby.EditableState;
			set
			{
				if (m_entity.DesiredStandby == null || m_entity.DesiredStandby.EditableState == value)
				{
					return;
				}
				m_entity.DesiredStandby.EditableState = value;
			}
		}

		public bool CanSetStandby => m_entity.CanStandby && m_entity.DesiredStandby != null;

		private void entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ISupportStandby.CanStandby))
			{
				OnPropertyChanged(nameof(CanSetStandby));
			}
		}

		private void desiredStandby_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(Standby));
		}

		protected override void DisposeManagedResources()
		{
			m_entity.PropertyChanged -= entity_PropertyChanged;
			if (m_entity.DesiredStandby != null)
			{
				m_entity.DesiredStandby.PropertyChanged -= desiredStandby_PropertyChanged;
			}
			base.DisposeManagedResources();
		}
	}
}
