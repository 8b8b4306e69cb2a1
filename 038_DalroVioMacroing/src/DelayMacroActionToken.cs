using System;
using System.Threading;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Describes the execution logic for the <see cref="DelayMacroAction"/>.
	/// </summary>
	public class DelayMacroActionToken : MacroActionToken
	{
		private TimeSpan? m_DelayOverride;
		private DalroVio.Threading.DelayedOperation m_DelayedOperation;
		private DateTime m_StartTime;

		/// <summary>
		/// Gets the <see cref="MacroAction"/> associated with this <see cref="MacroActionToken"/>.
		/// </summary>
		public new DelayMacroAction Action
		{
			get
			{
				return (DelayMacroAction)base.Action;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="DelayMacroActionToken"/> class.
		/// </summary>
		/// <param name="action">The <see cref="DelayMacroAction"/> that created this <see cref="MacroActionToken"/>.</param>
		/// <param name="macro">The <see cref="Macro"/> that owns this <see cref="MacroActionToken"/>.</param>
		public DelayMacroActionToken(DelayMacroAction action, Macro macro)
			: base(action, macro)
		{
			
		}

		/// <inheritdoc/>
		protected override void OnExecute(MacroActionArgs actionArgs)
		{
			// A stored override is consumed once, so only the execution that follows a pause uses
			// it.
			TimeSpan? tempDelayOverride = m_DelayOverride;
			m_DelayOverride = null;
			
			// The start time is kept so a pause can work out how long the wait has already run.
			m_StartTime = DateTime.Now;

			m_DelayedOperation = DalroVio.Threading.DelayedCall.Invoke(new ParameterizedThreadStart((obj) =>
			{
				// The callback clears the stored operation after signaling, so a later abort or
				// reset sees nothing left to cancel.
				SignalSuccess();
				((DelayMacroActionToken)obj).m_DelayedOperation = null;
			}), tempDelayOverride.HasValue ? tempDelayOverride.Value : Action.Delay, this);
		}

		/// <inheritdoc/>
		protected override void OnAborted()
		{
			m_DelayedOperation?.Abort();
		}

		/// <inheritdoc/>
		protected override void OnPaused()
		{
			// The stored value is the time already waited, not the time remaining, so after
			// resuming the next execution waits that elapsed span; for example, a 10 second delay
			// paused at 3 seconds then waits 3 seconds.
			m_DelayOverride = DateTime.Now - m_StartTime;

			m_DelayedOperation?.Abort();
		}

		/// <inheritdoc/>
		protected override void OnReset()
		{
			// The pause override is kept through a reset and is used by the next execution.
			m_DelayedOperation?.Abort();
		}
	}
}
