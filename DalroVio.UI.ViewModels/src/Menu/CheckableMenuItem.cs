/*
 * Menu item with an IsChecked flag that raises a change notification only when the value actually
 * changes.
 */
using DalroVio.UI.Menu;
using System;

namespace DalroVio.UI.ViewModels.Menu
{
    /// <summary>
    /// Defines a menu that can be checked.
    /// </summary>
    public class CheckableMenuItem : MenuItem, ICheckableMenuItem
    {
        #region ICheckableMenuItem implementation

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                // Skipping equal assignments avoids redundant notifications, e.g. setting true
                // twice notifies once.
                if (this.m_IsChecked != value)
                {
                    this.m_IsChecked = value;
                    NotifyOfPropertyChange(() => this.IsChecked);
                }
            }
        }
        #endregion

        #region Fields

        private bool m_IsChecked;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes the optional id to MenuItem, which creates a new Guid when it is null.
        /// </summary>
        public CheckableMenuItem(Guid? guid = null) : base(guid)
        {
        }
        #endregion
    }
}
