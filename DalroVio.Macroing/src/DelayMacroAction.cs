using System;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Defines a <see cref="MacroAction"/> that will wait a specified amount before signaling success, without executing anything in between.
	/// </summary>
	public class DelayMacroAction : MacroAction
	{
		private readonly TimeSpan m_Delay;

		/// <summary>
		/// Gets the delay that this <see cref="MacroAction"/> will await before signaling success.
		/// </summary>
		public TimeSpan Delay
		{
			get
			{
				return m_Delay;
			}
		}

		/// <inheritdoc/>
		public override string Name
		{
			get
			{
				// The name is built from the delay, so actions with equal delays show the same
				// name.
				return "Wait for " + m_Delay.ToString();
			}
		}
		
		/// <inheritdoc/>
		public override string Description
		{
			get
			{
				return "Performs a delay of " + m_Delay.ToString() + " before executing the next action";
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="DelayMacroAction"/> class.
		/// </summary>
		/// <param name="delay">The delay that the resulting <see cref="MacroAction"/> should await before signaling success.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		public DelayMacroAction(TimeSpan delay, MacroActionCanExecuteCallback canExecute = null)
			: base(null, canExecute, -1)
		{
			// The value is not range checked here and is passed unchanged to the token's delayed
			// call.
			m_Delay = delay;
		}

		/// <inheritdoc/>
		public override MacroActionToken CreateToken(Macro macro)
		{
			return new DelayMacroActionToken(this, macro);
		}
	}
}
