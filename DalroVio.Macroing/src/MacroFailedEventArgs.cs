using System;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Provides information about a handled <see cref="Macro"/> failure.
	/// </summary>
	public sealed class MacroFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the number of retries that has been performed.<para/>
		/// The count starts at 1.
		/// </summary>
		public int Retries
		{
			get;
			// Retries and Action are set only by the internal constructor, while handlers may set
			// AutoRetry and Handled.
			private set;
		}
		
		/// <summary>
		/// Gets the <see cref="MacroAction"/> that failed.
		/// </summary>
		public MacroAction Action
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets a flag indicating if the <see cref="Action"/> is automatically retried.
		/// </summary>
		public bool AutoRetry
		{
			get;
			// Has no value set in the constructor, so it stays false unless a handler sets it.
			set;
		}

		/// <summary>
		/// Gets or sets a Boolean indicating if the current failure is marked as handled.
		/// </summary>
		public bool Handled
		{
			get;
			set;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="MacroFailedEventArgs"/> class.
		/// </summary>
		/// <param name="action">The <see cref="MacroAction"/> that failed.</param>
		/// <param name="retries">The number of times there was a retry.</param>
		internal MacroFailedEventArgs(MacroAction action, int retries)
		{
			// The action and retry count are stored unchecked, so they are exactly what the
			// internal caller passed.
			Action = action;
			Retries = retries;
		}
	}
}
