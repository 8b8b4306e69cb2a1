using Caliburn.Micro;
using System;

namespace DalroVio.MVVM.Windows
{
	/// <summary>
	/// Class that represents an <see cref="PropertyChangedBase"/> with Activation/Deactivation mechanism.
	/// </summary>
	public abstract class ActivablePropertyChangedBase : PropertyChangedBase, IActivate, IDeactivate
	{
		#region Fields

		private Boolean m_isActive;
		private Boolean m_isInitialized;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets a the value that indicates whether the object is currently active.
		/// </summary>
		public Boolean IsActive
		{
			get => m_isActive;
			set
			{
				// Unchanged values raise no PropertyChanged notification.
				if (m_isActive == value)
					return;

				m_isActive = value;

				NotifyOfPropertyChange(() => IsActive);
			}
		}

		/// <summary>
		/// Gets the value that indicates whether this object has been initialized.
		/// </summary>
		public Boolean IsInitialized
		{
			get => m_isInitialized;

			private set
			{
				if (m_isInitialized == value)
					return;

				m_isInitialized = value;

				NotifyOfPropertyChange(() => IsInitialized);
			}
		}

		#endregion Properties

		#region Events

		/// <summary>
		/// Event that notifies the <see cref="ActivablePropertyChangedBase"/> is activated.
		/// </summary>
		public event EventHandler<ActivationEventArgs>? Activated;

		/// <summary>
		/// Event that notifies the <see cref="ActivablePropertyChangedBase"/> is attempting deactivation.
		/// </summary>
		public event EventHandler<DeactivationEventArgs>? AttemptingDeactivation;

		/// <summary>
		/// Event that notifies the <see cref="ActivablePropertyChangedBase"/> is deactivated.
		/// </summary>
		public event EventHandler<DeactivationEventArgs>? Deactivated;

		#endregion Events

		#region Methods

		/// <summary>
		/// Called when activating.
		/// </summary>
		protected virtual void OnActivate() { }

		/// <summary>
		/// Called when deactivating.
		/// </summary>
		/// <param name="close">Indicates whether this instance will be closed.</param>
		protected virtual void OnDeactivate(Boolean close) { }

		/// <summary>
		/// Called when initializing.
		/// </summary>
		protected virtual void OnInitialize() { }

		#region IActivate

		/// <summary>
		/// Activates this instance.
		/// </summary>
		public void Activate()
		{
			// A second Activate on an active object does nothing, so no repeated OnActivate or
			// Activated event.
			if (IsActive)
				return;

			var initialized = false;

			if (!IsInitialized)
			{
				// Runs once per instance: the flag is set before OnInitialize, so a later Activate
				// that finds it set reports WasInitialized as false.
				IsInitialized = initialized = true;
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

		#endregion IActivate

		#region IDeactivate

		/// <summary>
		/// Deactivates this instance.
		/// </summary>
		/// <param name="close">Indicates whether this instance will be closed.</param>
		public void Deactivate(Boolean close)
		{
			// An object that was initialized but is no longer active still runs the full
			// deactivation, so deactivating twice raises both events again.
			if (!IsActive && !IsInitialized)
				return;

			// Raised while IsActive is still true, before OnDeactivate runs.
			AttemptingDeactivation?.Invoke(this, new DeactivationEventArgs
			{
				WasClosed = close
			});

			IsActive = false;
			OnDeactivate(close);

			Deactivated?.Invoke(this, new DeactivationEventArgs
			{
				WasClosed = close
			});
		}

		#endregion IDeactivate

		#endregion Methods
	}
}
