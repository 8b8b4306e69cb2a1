using System;
using CoreTasks = System.Threading.Tasks;
using System.Windows.Threading;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Executes an action on the Dispatcher, with configurable priority.
    /// </summary>
    public class DispatchedResult : IResult
    {
        public DispatcherPriority Priority { get; private set; }

        private readonly Action m_Action;

        /// <summary>
        /// Background priority runs after queued input and render work.
        /// </summary>
        public DispatchedResult(Action action, DispatcherPriority priority = DispatcherPriority.Background)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            m_Action = action;
            Priority = priority;
        }

        public void Execute(ActionExecutionContext context)
        {
            // Queued on the application's dispatcher (or the calling thread's when there is no
            // application), so Execute returns before the action runs.
            var dispatcher = System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(new Action(() =>
            {
                Exception error = null;
                try
                {
                    m_Action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // An exception is reported through Completed instead of being thrown, and also
                // marks the result as cancelled.
                OnCompleted(new ResultCompletionEventArgs { Error = error, WasCancelled = error != null });
            }), Priority);
        }

        public event EventHandler<ResultCompletionEventArgs> Completed;

        private void OnCompleted(ResultCompletionEventArgs args)
        {
            Completed?.Invoke(this, args);
        }
    }
}
