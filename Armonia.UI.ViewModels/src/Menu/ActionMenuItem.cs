using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using Armonia.UI.Menu;

namespace Armonia.UI.ViewModels.Menu
{
    /// <summary>
    /// Menu item representing an action
    /// </summary>
    public class ActionMenuItem : MenuItem, IActionMenuItem
    {
        #region Variables
        //Method encapsulated to check if the action can execute
        private readonly Func<Boolean> m_CanExecute;

        //Method encapsulated to execute the action
        private readonly Action m_Execute;

        //Is the menu item visible?
        private Visibility m_visibility;

        //Icon of the menu item
        private Brush m_icon;
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the menu item can be executed
        /// </summary>
        public Boolean CanExecute { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the menu item is visible
        /// </summary>
        public Visibility Visibility
        {
            get { return m_visibility; }
            set
            {
                if (m_visibility == value)
                    return;

                m_visibility = value;
                this.NotifyOfPropertyChange(() => this.Visibility);
            }
        }

        /// <summary>
        /// The icon brush that will be presented in the MenuItem
        /// </summary>
        public Brush Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                if (m_icon == value)
                    return;

                m_icon = value;
                this.NotifyOfPropertyChange(() => this.Icon);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="ActionMenuItem"/>
        /// </summary>
        /// <param name="execute">The execute delegate that will handle the action</param>
        /// <param name="canExecute">The canExecute delegate that will handle if the action can execute</param>
        /// <param name="guid">The guid of the element, if not passed, a new guid will be generated</param>
        /// <param name="visibility">Indicates the visibility of the MenuItem, defaults to Visible</param>
        public ActionMenuItem(System.Action execute, Func<Boolean> canExecute = null, Guid? guid = null, Visibility visibility = Visibility.Visible)
            : base(guid)
        {
            // execute is required; canExecute is optional and defaults to always true.
            if (execute == null)
                throw new ArgumentNullException("execute");

            m_Execute = execute;
            m_CanExecute = canExecute ?? (() => true);

            // CanExecute is computed once here and afterwards only when ReEvaluateCanExecute is
            // called; it does not track its delegate by itself.
            ReEvaluateCanExecute();
            this.Visibility = visibility;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Evaluates if the command can execute (defined in the constructor by the delegate)
        /// </summary>
        public void ReEvaluateCanExecute()
        {
            // Notifies unconditionally, even when the value did not change.
            CanExecute = m_CanExecute();
            NotifyOfPropertyChange(() => CanExecute);
        }

        /// <summary>
        /// Executes the selected command (defined in the constructor by the delegate)
        /// </summary>
        public void Execute()
        {
            m_Execute();
        }
        #endregion
    }
}
