namespace Armonia.Framework
{
    using System;
    using System.Windows;
    using Caliburn.Micro;
    using DalroVio.MVVM;

    /// <summary>
    /// Implements an <see cref="IResult"/> which produces a dialog asking the user to confirm to close the application.
    /// </summary>
    public class PromptClose : IResult
    {
        /// <summary>
        /// Occurs when the result has completed execution.
        /// </summary>
        public event EventHandler<ResultCompletionEventArgs> Completed;

        /// <summary>
        /// Execute the result using the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Execute(ActionExecutionContext context)
        {
            // When the target is not view aware, no dialog is shown and Completed is never raised,
            // so a coroutine waiting on this result does not continue.
            if (context.Target is IViewAware)
            {
                var ctm = IoC.Get<IContextualDialogManager>();
                // No is the default button, so accepting the default keeps the application open.
                ctm.ShowMessageBox(context.Target, "Do you really want to exit from the application?", "Exit from the application?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, (box) =>
                {
                    var handler = this.Completed;
                    if (handler != null)
                    {
                        handler(this, new ResultCompletionEventArgs
                        {
                            WasCancelled = box.GetResult() != MessageBoxResult.Yes
                        });
                    }
                }, null);
            }
        }
    }
}
