/*
 * Status bar item exposing one Message string that raises PropertyChanged only when the text
 * changes.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class MessageStatusBarItem : StatusBarItem
    {
        private string m_Message;

        public string Message
        {
            get => m_Message;
            set
            {
                // The comparison is ordinal and counts two nulls as equal, so identical text or
                // null over null raises nothing.
                if (!string.Equals(m_Message, value))
                {
                    m_Message = value;
                    NotifyOfPropertyChange(() => Message);
                }
            }
        }

        #region Constructors

        public MessageStatusBarItem(Guid? guid = null) : base(guid)
        {
        }

        #endregion
    }
}
