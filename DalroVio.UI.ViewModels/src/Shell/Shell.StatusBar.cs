/*
 * Status bar texts and the caption for the Shell. Message and AddictionalMessage notify only on an
 * ordinal string change, with null equal only to null. ShellCaption is stored in DisplayName.
 */
using System;
using System.ComponentModel.Composition;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.Shell;
using DalroVio.UI.StatusBar;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private string m_Message;
        private string m_AddictionalMessage;

        /// <summary>
        /// Overridable hook that does nothing here. The ShellCaption setter does not call it.
        /// </summary>
        public virtual void SetShellCaption(string value)
        {

        }

        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                // Going from null to an empty string counts as a change and notifies.
                if (!string.Equals(m_Message, value))
                {
                    m_Message = value;
                    NotifyOfPropertyChange(() => Message);
                }
            }
        }

        public string AddictionalMessage
        {
            get
            {
                return m_AddictionalMessage;
            }
            set
            {
                if (!string.Equals(m_AddictionalMessage, value))
                {
                    m_AddictionalMessage = value;
                    NotifyOfPropertyChange(() => AddictionalMessage);
                }
            }
        }

        public string ShellCaption
        {
            get
            {
                return DisplayName;
            }
            set
            {
                if (DisplayName != value)
                {
                    // Both DisplayName and ShellCaption are raised, since bindings may watch
                    // either name for the same value.
                    DisplayName = value;
                    NotifyOfPropertyChange(() => DisplayName);
                    NotifyOfPropertyChange(() => ShellCaption);
                }
            }
        }
    }
}
