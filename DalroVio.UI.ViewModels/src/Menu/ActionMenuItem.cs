/*
 * Menu item that runs a supplied action; whether it may run is cached in CanExecute and refreshed
 * only when ReEvaluateCanExecute is called.
 */
using DalroVio.UI.Menu;
using System;

namespace DalroVio.UI.ViewModels.Menu
{
    /// <summary>
    /// Defines a menu item that can call a method when activated.
    /// </summary>
    public class ActionMenuItem : MenuItem, IActionMenuItem
    {
        #region IActionMenuItem implementation

        public bool CanExecute { get; private set; }
        #endregion

        #region Fields

        private readonly Func<bool> m_CanExecute;
        private readonly Action m_Execute;
        #endregion

        #region Constructor
        public ActionMenuItem(Action execute, Func<bool> canExecute = null, Guid? guid = null) : base(guid)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.m_Execute = execute;
            // Without a predicate the item can always execute.
            this.m_CanExecute = canExecute ?? (() => true);

            // Seeds CanExecute at construction so it is set before any binding reads it.
            ReEvaluateCanExecute();
        }
        #endregion

        #region IActionMenuItem implementation

        public void ReEvaluateCanExecute()
        {
            this.CanExecute = m_CanExecute.Invoke();
            NotifyOfPropertyChange(() => CanExecute);
        }
        public void Execute()
        {
            // Runs the action without checking CanExecute; callers decide whether to honour it.
            m_Execute.Invoke();
        }
        #endregion
    }
}
