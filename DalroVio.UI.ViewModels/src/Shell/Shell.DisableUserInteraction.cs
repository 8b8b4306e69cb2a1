/*
 * Notifying Shell flag. Setting it stores the value and raises change notification, with no
 * further effect in this class.
 */
namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private bool m_disableUserInteraction;
        /// <summary>
        /// Gets or sets the DisableUserInteraction.
        /// </summary>
        /// <value>The DisableUserInteraction.</value>
        public bool DisableUserInteraction
        {
            get
            {
                return m_disableUserInteraction;
            }
            set
            {
                // Equal values return early, so setting true twice raises only one notification.
                if (m_disableUserInteraction == value)
                {
                    return;
                }

                m_disableUserInteraction = value;
                NotifyOfPropertyChange(() => DisableUserInteraction);
            }
        }
    }
}
