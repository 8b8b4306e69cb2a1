namespace DalroVio.Macroing
{
	/// <summary>
	/// Describes the execution logic for the <see cref="FunctionMacroAction"/>.
	/// </summary>
	public class FunctionMacroActionToken : MacroActionToken
	{
		/// <summary>
		/// Gets the <see cref="MacroAction"/> associated with this <see cref="MacroActionToken"/>.
		/// </summary>
		public new FunctionMacroAction Action
		{
			get
			{
				return (FunctionMacroAction)base.Action;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="FunctionMacroActionToken"/> class.
		/// </summary>
		/// <param name="action">The <see cref="FunctionMacroAction"/> that created this <see cref="MacroActionToken"/>.</param>
		/// <param name="macro">The <see cref="Macro"/> that owns this <see cref="MacroActionToken"/>.</param>
		public FunctionMacroActionToken(FunctionMacroAction action, Macro macro)
			: base(action, macro)
		{

		}

		/// <inheritdoc/>
		protected override void OnExecute(MacroActionArgs actionArgs)
		{
			// The function's Boolean decides success, and its output value becomes the token's
			// result.
			if(Action.Function.Invoke(actionArgs, out object result))
				SignalSuccess(result);
			else
				SignalFailure();
		}

		/// <inheritdoc/>
		protected override void OnAborted()
		{

		}

		/// <inheritdoc/>
		protected override void OnPaused()
		{

		}

		/// <inheritdoc/>
		protected override void OnReset()
		{

		}
	}
}
