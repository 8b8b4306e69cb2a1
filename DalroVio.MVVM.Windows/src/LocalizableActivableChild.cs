using System;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows
{
	/// <summary>
	/// <see cref="LocalizableChild"/> that can be activated, with the same activation rules as
	/// <see cref="ActivablePropertyChangedBase"/>: OnInitialize runs on the first activation only,
	/// a second Activate on an active object does nothing.
	/// </summary>
	public abstract class LocalizableActivableChild : LocalizableChild, IActivate, IDeactivate
	{
		private bool m_isActive;
		private bool m_isInitialized;

		/// <summary>
		/// Gets a value that indicates whether the object is currently active.
		/// </summary>
		public bool IsActive
		{
			get => m_isActive;
			private set
			{
				if (m_isActive == value)
					return;

				m_isActive = value;
				NotifyOfPropertyChange(() => IsActive);
			}
		}

		public event EventHandler<ActivationEventArgs> Activated;

		/// <summary>
		/// Called when activating.
		/// </summary>
		protected virtual void OnActivate() { }

		/// <summary>
		/// Called on the first activation, before <see cref="OnActivate"/>.
		/// </summary>
		protected virtual void OnInitialize() { }

		public void Activate()
		{
			if (IsActive)
				return;

			var initialized = false;

			if (!m_isInitialized)
			{
				m_isInitialized = initialized = true;
				OnInitialize();
			}

			// IsActive is already true when OnActivate and Activated run.
			IsActive = true;
			OnActivate();

			Activated?.Invoke(this, new ActivationEventArgs
			{
				WasInitialized = initialized
			});
		}

		public event EventHandler<DeactivationEventArgs> Deactivated;

		/// <summary>
		/// Called when deactivating; <paramref name="close"/> tells whether the object is closed.
		/// </summary>
		protected virtual void OnDeactivate(bool close) { }

		/// <summary>
		/// Deactivates an active object; a closing call also reaches an initialized inactive one.
		/// </summary>
		public void Deactivate(bool close)
		{
			if (!IsActive && !(m_isInitialized && close))
				return;

			IsActive = false;
			OnDeactivate(close);

			Deactivated?.Invoke(this, new DeactivationEventArgs
			{
				WasClosed = close
			});
		}
	}
}
