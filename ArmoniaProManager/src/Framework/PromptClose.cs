using System;
using System.Linq;
using Caliburn.Micro;
using DalroVio.MVVM;
using System.Windows;
using DalroVio;

namespace ArmoniaProManager.Framework {
	/// <summary>
	/// This class implements a result that ask to the user if he really wants to exit from the application.
	/// </summary>
	public class PromptClose  : IResult {
		#region IResult Members

		/// <summary>
		/// Raised only when the user answers the message box; WasCancelled is true for any answer
		/// other than Yes.
		/// </summary>
		public event EventHandler<ResultCompletionEventArgs> Completed;

		/// <summary>
		/// Without a view-aware target no dialog is shown and Completed is never raised.
		/// </summary>
		public void Execute( ActionExecutionContext context ) {

			// I use the context because the context target is the subcontent window.
			if ( context.Target is IViewAware ) {
				var dialog = IoC.Get<DalroVio.MVVM.IContextualDialogManager>();
				dialog.ShowMessageBox( context.Target, "Do you really want to exit from the application?", "Exit from the application?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, ( box ) => Completed?.Invoke( this, new ResultCompletionEventArgs {
					WasCancelled = box.GetResult() != MessageBoxResult.Yes
				} ) );
			

				
			}
		}

		#endregion

	}
}
