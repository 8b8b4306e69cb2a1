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
		private TimeSpan m_CurrentDelay;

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
			
			// The start time and the delay are kept so a pause can work out how much of the wait is
			// left.
			m_StartTime = DateTime.Now;
			m_CurrentDelay = tempDelayOverride.HasValue ? tempDelayOverride.Value : Action.Delay;

			m_DelayedOperation = DalroVio.Threading.DelayedCall.Invoke(new ParameterizedThreadStart((obj) =>
			{
				// The callback clears the stored operation after signaling, so a later abort or
				// reset sees nothing left to cancel.
				SignalSuccess();
				((DelayMacroActionToken)obj).m_DelayedOperation = null;
			}), m_CurrentDelay, this);
		}

		/// <inheritdoc/>
		protected override void OnAborted()
		{
			m_DelayedOperation?.Abort();
		}

		/// <inheritdoc/>
		protected override void OnPaused()
		{
			// The stored value is the time still to wait, so after resuming the next execution
			// waits only the rest; for example, a 10 second delay paused at 3 seconds then waits 7
			// seconds.
			m_DelayOverride = m_CurrentDelay - (DateTime.Now - m_StartTime);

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
