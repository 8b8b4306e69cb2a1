/*
 * Status bar item carrying a single message string, which raises a property change only when the
 * new text differs ordinally from the stored one.
 */
using Caliburn.Micro;
namespace DalroVio.UI.ViewModels.StatusBar;

public class MessageStatusBarItem : StatusBarItem
{
    private string m_Message;
    public string Message
    {
        get => m_Message;
        set
        {
            if (!string.Equals(m_Message, value))
            {
                m_Message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }
    }

    public MessageStatusBarItem(Guid? guid = null) : base(guid)
    {
    }
}
