/*
 * Holds the observable state of one download for the status bar: a message, an in-progress flag, a
 * success flag, an indeterminate flag and a percentage. Each setter stores the value and raises
 * PropertyChanged only when it differs, so callers can assign the same value repeatedly without
 * extra notifications. The properties are independent, and nothing here keeps them consistent with
 * each other. For example, DownloadSuccessfully is not cleared when DownloadInProgress becomes
 * true.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class DownloadStatusBarItem : StatusBarItem
    {
        private string m_downloadMessage;
        private bool m_downloadInProgress;
        private int m_downloadPercentage;
        private bool m_downloadSuccessfully;
        private bool m_downloadIsIndeterminate;

        public string DownloadMessage
        {
            get => m_downloadMessage;
            set
            {
                // Static string.Equals compares ordinally and treats two nulls as equal, so null
                // over null raises nothing, while "" over null does notify.
                if (!string.Equals(m_downloadMessage, value))
                {
                    m_downloadMessage = value;
                    NotifyOfPropertyChange(() => DownloadMessage);
                }
            }
        }

        public bool DownloadInProgress
        {
            get => m_downloadInProgress;
            set
            {
                if (m_downloadInProgress != value)
                {
                    m_downloadInProgress = value;
                    NotifyOfPropertyChange(() => DownloadInProgress);
                }
            }
        }

        public bool DownloadSuccessfully
        {
            get => m_downloadSuccessfully;
            set
            {
                if (value != m_downloadSuccessfully)
                {
                    m_downloadSuccessfully = value;
                    NotifyOfPropertyChange(() => DownloadSuccessfully);
                }
            }
        }

        public bool DownloadIsIndeterminate
        {
            get => m_downloadIsIndeterminate;
            set
            {
                if (value != m_downloadIsIndeterminate)
                {
                    m_downloadIsIndeterminate = value;
                    NotifyOfPropertyChange(() => DownloadIsIndeterminate);
                }
            }
        }

        public int DownloadPercentage
        {
            get { return m_downloadPercentage; }
            set
            {
                // Any int is stored as given; no clamping to a percentage range happens here.
                if (m_downloadPercentage != value)
                {
                    m_downloadPercentage = value;
                    NotifyOfPropertyChange(() => DownloadPercentage);
                }
            }
        }

        #region Constructors

        public DownloadStatusBarItem(Guid? guid = null)
            : base(guid)
        { }

        #endregion

    }
}
