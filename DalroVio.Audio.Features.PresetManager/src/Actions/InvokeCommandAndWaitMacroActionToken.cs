using System;
using System.Threading;

using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Threading;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
	/// <summary>
	/// Command macro action that waits a certain amount of time before signaling success.
	/// </summary>
	public class InvokeCommandAndWaitMacroActionToken : InvokeCommandMacroActionToken
	{
		private readonly TimeSpan m_Delay;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="delay">after command response is received, time to wait before signaling success.</param>
		/// <param name="action">The InvokeCommandMacroAction instance to examine. Each time this class needs to know if a command has succeededand what command to send, it will ask this.</param>
		/// <param name="macro">The Macro instance that calls this function. This is the target of the function.</param>
		public InvokeCommandAndWaitMacroActionToken(TimeSpan delay, InvokeCommandMacroAction action, Macro macro)
			:base(action, macro)
		{
			m_Delay = delay;
		}

		/// <summary>
		/// Success is reported only after the delay has run out, not when the command response
		/// arrives, so the next macro step waits for the device.
		/// </summary>
		protected override void BeginSignalSuccess(Operation operation)
		{
			ParameterizedThreadStart callback = args =>
			{
				// The lambda cannot call base directly, so it goes through BaseBeginSignalSuccess;
				// calling BeginSignalSuccess here would re-enter the override and delay forever.
				BaseBeginSignalSuccess((Operation)args);
			};

			DelayedCall.Invoke(callback, m_Delay, operation);
		}

		private void BaseBeginSignalSuccess(Operation operation)
		{
			base.BeginSignalSuccess(operation);
		}
	}
}
