/*
 * Adds download progress fields to a status bar item: a message, an in-progress flag, a success
 * flag and a whole-number percentage. Each setter stores the value and raises a property change
 * only when it differs, so repeated reports of the same value cause no further notification.
 */
using Caliburn.Micro;
namespace DalroVio.UI.ViewModels.StatusBar;

public class DownloadStatusBarItem : StatusBarItem
{

    private string m_DownloadMessage;
    public string DownloadMessage
    {
        get => m_DownloadMessage;
        set
        {
            // The comparison is ordinal, and setting null when the message is already null counts
            // as no change.
            if (!string.Equals(m_DownloadMessage, value))
            {
                m_DownloadMessage = value;
                NotifyOfPropertyChange(() => DownloadMessage);
            }
        }
    }

    private bool m_DownloadInProgress;
    public bool DownloadInProgress
    {
        get => m_DownloadInProgress;
        set
        {
            if (m_DownloadInProgress != value)
            {
                m_DownloadInProgress = value;
                NotifyOfPropertyChange(() => DownloadInProgress);
            }
        }
    }

    private bool m_DownloadSuccessfully;
    public bool DownloadSuccessfully
    {
        get => m_DownloadSuccessfully;
        set
        {
            if (value != m_DownloadSuccessfully)
            {
                m_DownloadSuccessfully = value;
                NotifyOfPropertyChange(() => DownloadSuccessfully);
            }
        }
    }

    /// <summary>
    /// No range check is applied, so any int, including values below 0 or above 100, is stored as
    /// given.
    /// </summary>
    private int m_DownloadPercentage;
    public int DownloadPercentage
    {
        get => m_DownloadPercentage;
        set
        {
            if (m_DownloadPercentage != value)
            {
                m_DownloadPercentage = value;
                NotifyOfPropertyChange(() => DownloadPercentage);
            }
        }
    }

    public DownloadStatusBarItem(Guid? guid = null) : base(guid)
    {
    }
}
