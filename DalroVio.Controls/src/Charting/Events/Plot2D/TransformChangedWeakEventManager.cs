using System;
using System.Windows;

namespace DalroVio.Controls.Charting.Events.Plot2D
{
    using System.Windows;

	/// <summary>
	/// Routes Plot2D.TransformChanged through a weak event manager, so a listener is not kept alive
	/// by the plot it observes.
	/// </summary>
	public class TransformChangedWeakEventManager : WeakEventManager
	{
		#region Singleton-like access to the manager

		/// <summary>
		/// Manager for TransformChanged event.
		/// </summary>
		public static TransformChangedWeakEventManager CurrentManager
		{
			get
			{
				// Only this getter constructs the manager, which gives one instance per thread.
				Type managerType = typeof(TransformChangedWeakEventManager);
                TransformChangedWeakEventManager manager = (TransformChangedWeakEventManager)GetCurrentManager(managerType);

				// at first use, create and register a new manager
				if (manager == null)
				{
					manager = new TransformChangedWeakEventManager();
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
			// The first listener for a source triggers StartListening, which subscribes this
			// manager to TransformChanged.
			CurrentManager.ProtectedAddListener(source, listener);
		}

		/// <summary>
		/// Removes the specified listener from the event of the specified source.
		/// </summary>
		public static void RemoveListener(Controls.Charting.Plot2D source, IWeakEventListener listener)
		{
			// When the last listener for a source is removed, StopListening unsubscribes from
			// TransformChanged.
			CurrentManager.ProtectedRemoveListener(source, listener);
		}
		#endregion

		#region WeakEventManager Implementation

        /// <summary>
        /// Protected constructor to prevent this manager from being instantiated directly.
        /// </summary>
        protected TransformChangedWeakEventManager()
		{}

		/// <summary>
		/// Starts listening for the event on the given source.
		/// </summary>
		protected override void StartListening(object source)
		{
            ((Controls.Charting.Plot2D)source).TransformChanged += OnEventFired;
		}

        /// <summary>
        /// Handle the raising of the event provided by the source.
        /// </summary>
        protected virtual void OnEventFired(object sender, EventArgs e)
        {
            // Forwards to every live listener of the sender through ReceiveWeakEvent.
            base.DeliverEvent(sender, e);
        }

		/// <summary>
		/// Stops listening for the event on the given source.
		/// </summary>
		protected override void StopListening(object source)
		{
            ((Controls.Charting.Plot2D)source).TransformChanged -= OnEventFired;
		}
		#endregion
	}
}
