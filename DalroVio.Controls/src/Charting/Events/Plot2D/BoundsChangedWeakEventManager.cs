using System;
using System.Windows;

namespace DalroVio.Controls.Charting.Events.Plot2D
{
    using System.Windows;

	/// <summary>
	/// BoundsChanged event manager providing weak event handling.
	/// </summary>
	public class BoundsChangedWeakEventManager : WeakEventManager
	{
		#region Singleton-like access to the manager

		/// <summary>
		/// Manager for BoundsChanged event.
		/// </summary>
		public static BoundsChangedWeakEventManager CurrentManager
		{
			// The manager table is kept per thread, so each UI thread gets its own instance on
			// first use.
			get
			{
				Type managerType = typeof(BoundsChangedWeakEventManager);
                BoundsChangedWeakEventManager manager = (BoundsChangedWeakEventManager)GetCurrentManager(managerType);

				// at first use, create and register a new manager
				if (manager == null)
				{
					manager = new BoundsChangedWeakEventManager();
					SetCurrentManager(managerType, manager);
				}

				return manager;
			}
		}
		#endregion

		#region Public API

		/// <summary>
		/// Adds the specified listener to the event of the specified source.
		/// </summary>
		public static void AddListener(Controls.Charting.Plot2D source, IWeakEventListener listener)
		{
			// The base class calls StartListening when the first listener is added for a source.
			// From then on, the source holds only this manager and never the listener.
			CurrentManager.ProtectedAddListener(source, listener);
		}

		/// <summary>
		/// Removes the specified listener from the event of the specified source.
		/// </summary>
		public static void RemoveListener(Controls.Charting.Plot2D source, IWeakEventListener listener)
		{
			// When the last listener for a source is removed, the base class calls StopListening
			// and detaches from BoundsChanged.
			CurrentManager.ProtectedRemoveListener(source, listener);
		}
		#endregion

		#region WeakEventManager Implementation

        /// <summary>
        /// Protected constructor to prevent this manager from being instantiated directly.
        /// </summary>
        protected BoundsChangedWeakEventManager()
		{}

		/// <summary>
		/// Starts listening for the event on the given source.
		/// </summary>
		protected override void StartListening(object source)
		{
            ((Controls.Charting.Plot2D)source).BoundsChanged += OnEventFired;
		}

        /// <summary>
        /// Handle the raising of the event provided by the source.
        /// </summary>
        protected virtual void OnEventFired(object sender, EventArgs e)
        {
            // Calls ReceiveWeakEvent with this manager's type on each listener of the sender that
            // is still alive.
            base.DeliverEvent(sender, e);
        }

		/// <summary>
		/// Stops listening for the event on the given source.
		/// </summary>
		protected override void StopListening(object source)
		{
            ((Controls.Charting.Plot2D)source).BoundsChanged -= OnEventFired;
		}
		#endregion
	}
}
