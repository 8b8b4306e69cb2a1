/*
 * Exposes the progress of a save to the status bar through five notifying properties: text,
 * in-progress, success, indeterminate and percentage. Every setter compares the new value with the
 * stored one and raises PropertyChanged only on a real change. No property updates another, so
 * callers must set each one themselves. For example, finishing a save means clearing
 * SaveInProgress and setting SaveSuccessfully separately.
 */
using System;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class SaveStatusBarItem : StatusBarItem
    {
        #region Members

        private string m_saveMessage;
        private bool m_saveInProgress;
        private int m_savePercentage;
        private bool m_saveSuccessfully;
        private bool m_saveIsIndeterminate;

        #endregion

        #region Properties

        public string SaveMessage
        {
            get => m_saveMessage;
            set
            {
                // Ordinal comparison with two nulls counted as equal: null over null stays silent,
                // while an empty string over null notifies.
                if (!string.Equals(m_saveMessage, value))
                {
                    m_saveMessage = value;
                    NotifyOfPropertyChange(() => SaveMessage);
                }
            }
        }

        public bool SaveInProgress
        {
            get => m_saveInProgress;
            set
            {
                if (m_saveInProgress != value)
                {
                    m_saveInProgress = value;
                    NotifyOfPropertyChange(() => SaveInProgress);
                }
            }
        }

        public bool SaveSuccessfully
        {
            get => m_saveSuccessfully; 
            set
            {
                if (value != m_saveSuccessfully)
                {
                    m_saveSuccessfully = value;
                    NotifyOfPropertyChange(() => SaveSuccessfully);
                }
            }
        }

        public bool SaveIsIndeterminate
        {
            get { return m_saveIsIndeterminate; }
            set
            {
                if (value != m_saveIsIndeterminate)
                {
                    m_saveIsIndeterminate = value;
                    NotifyOfPropertyChange(() => SaveIsIndeterminate);
                }
            }
        }

        public int SavePercentage
        {
            get { return m_savePercentage; }
            set
            {
                // The value is kept exactly as assigned; nothing limits it to a percentage range.
                if (m_savePercentage != value)
                {
                    m_savePercentage = value;
                    NotifyOfPropertyChange(() => SavePercentage);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// With no argument, null is passed to StatusBarItem as the guid.
        /// </summary>
        public SaveStatusBarItem(Guid? guid = null)
            : base(guid)
        { }

        #endregion
    }
}
