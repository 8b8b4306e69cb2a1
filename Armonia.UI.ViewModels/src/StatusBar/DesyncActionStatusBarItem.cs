/*
 * Adds a ShowMessage flag to the inherited Message text; the two are set independently, and the
 * flag notifies only when its value changes.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class DesyncActionStatusBarItem : MessageStatusBarItem
    {
        private bool m_ShowMessage;

        public bool ShowMessage
        {
            get => m_ShowMessage;

            set
            {
                if (m_ShowMessage != value)
                {
                    m_ShowMessage = value;
                    NotifyOfPropertyChange(() => ShowMessage);
                }
            }
        }

        #region Constructors

        /// <summary>
        /// The guid may be omitted, in which case null is passed to the base constructor.
        /// </summary>
        public DesyncActionStatusBarItem(Guid? guid = null) : base(guid)
        {
        }

        #endregion
    }
}
