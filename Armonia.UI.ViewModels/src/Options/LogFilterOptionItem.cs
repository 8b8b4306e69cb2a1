/*
 * Edits the log service's global message filter: the constructor copies the current filter into
 * Value, and ApplyOption assigns the edited filter back to the log service after the base apply
 * step.
 */
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    public class LogFilterOptionItem : ValueOptionItem<LogMessageFilter>
    {
        #region Constructors

        public LogFilterOptionItem()
        {
            ILogService logService = IoC.Get<ILogService>();
            Value = logService.GlobalFilter;
        }

        #endregion

        #region Public methods

        public override void ApplyOption()
        {
            base.ApplyOption();
            ILogService logService = IoC.Get<ILogService>();
            logService.GlobalFilter = Value;
        }

        #endregion
    }
}
